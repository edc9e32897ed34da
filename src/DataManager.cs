/*
 * Looks up game art and configuration from inspector-assigned data assets: block entries in
 * blockData.arrayBlocks, ball and box sprites in dataSprites, booster entries, and shop packages.
 * Each lookup is a linear scan or a switch that returns the first match. A miss yields null, 0 or
 * a None value rather than an error. Color and strength arguments become array indices, and
 * out-of-range values are replaced by a random pick, a clamp or index 0 depending on the method,
 * so callers can pass -1 for "any color". Block entries can be looked up by BlockType or by
 * TargetType, and the two are converted through the same entries.
 */
using UnityEngine;

public class DataManager : TSingleton<DataManager> {

    public DataSprites dataSprites;
    public BlockDataManager blockData;
    public BoosterData boosters;
    public ShopData shopData;

    public Sprite spr_Coin;
    public Sprite spr_Life;

    /// <summary>
    /// Returns a pooled instance, not the prefab. The first entry with this type hands its pool
    /// value to the PoolManager singleton's SpawnByType, and the result is null if no entry
    /// matches.
    /// </summary>
    public GameObject GetBlockByType(BlockType type)
    {
        for (int i = 0; i < blockData.arrayBlocks.Length; i++)
        {
            if (type == blockData.arrayBlocks[i].type)
            {
                return TSingleton<PoolManager>.Instance.SpawnByType(blockData.arrayBlocks[i].pool);
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the stored prefab reference of the first matching entry without spawning anything;
    /// compare GetBlockByType.
    /// </summary>
    public GameObject GetPrefabBlock(BlockType type)
    {
        BlockByType data;
        for (int i = 0; i < blockData.arrayBlocks.Length; i++)
        {
            data = blockData.arrayBlocks[i];
            if (type == data.type)
            {
                return data.prefab;
            }
        }
        return null;
    }

    /// <summary>
    /// A negative color is replaced by a random pick; Random.Range with int bounds excludes the
    /// upper bound, so the pick is 0 to 5. The same index is used for both renderers so box and
    /// bottom match.
    /// </summary>
    public void SetSpriteBox(SpriteRenderer box, SpriteRenderer bot, int color)
    {
        if (color < 0)
        {
            color = Random.Range(0, 6);
        }
        box.sprite = dataSprites.spr_Boxs[color];
        bot.sprite = dataSprites.spr_BotBoxs[color];
    }

    /// <summary>
    /// Only the four special ball types have per-color sprites here, and every other type returns
    /// null. A negative color gets the same random 0 to 5 pick as SetSpriteBox.
    /// </summary>
    public Sprite GetSpriteBlockBall(BallType type, int color)
    {
        if (color < 0)
        {
            color = Random.Range(0, 6);
        }

        switch (type)
        {
            case BallType.Row:
                return dataSprites.spr_Row_Balls[color];
            case BallType.Column:
                return dataSprites.spr_Column_Balls[color];
            case BallType.Package:
                return dataSprites.spr_Packs_Balls[color];
            case BallType.Color:
                return dataSprites.spr_Color_Balls[color];

            default:
                return null;
        }
    }

    /// <summary>
    /// Block, Package, Row, Column and Thriving return one fixed sprite each and ignore color and
    /// strong.
    /// </summary>
    public Sprite GetSpriteBall(BallType type, int color = 0, int strong = 0)
    {
        switch (type)
        {
            case BallType.Block:
                return dataSprites.spr_LockBall;
            case BallType.Ice:
                {
                    // strong is 1-based, so strong 1 gives index 0, and values outside the array
                    // clamp to its ends. With three ice sprites, strong 5 becomes 4 and clamps to
                    // 2, and strong 0 becomes -1 and clamps to 0.
                    strong = Mathf.Clamp(strong - 1, 0, dataSprites.spr_IceBalls.Length - 1);
                    return dataSprites.spr_IceBalls[strong];
                }
            case BallType.Bomb:
                // Any color outside the array, including -1, picks a random bomb sprite instead of
                // failing. Normal, Bird and Color balls below follow the same rule.
                if (color < 0 || color >= dataSprites.spr_BombBalls.Length)
                {
                    return dataSprites.spr_BombBalls[Random.Range(0, dataSprites.spr_BombBalls.Length)];
                }
                return dataSprites.spr_BombBalls[color];
            case BallType.Normal:
                if (color < 0 || color >= dataSprites.spr_Balls.Length)
                {
                    return dataSprites.spr_Balls[Random.Range(0, dataSprites.spr_Balls.Length)];
                }
                return dataSprites.spr_Balls[color];

            case BallType.Bird:
                if (color < 0 || color >= dataSprites.spr_BirdBalls.Length)
                {
                    return dataSprites.spr_BirdBalls[Random.Range(0, dataSprites.spr_BirdBalls.Length)];
                }
                return dataSprites.spr_BirdBalls[color];
            case BallType.Flower:
                {
                    // Uses the same 1-based clamp as ice balls.
                    strong = Mathf.Clamp(strong - 1, 0, dataSprites.spr_Flowers.Length - 1);
                    return dataSprites.spr_Flowers[strong];
                }
            case BallType.Package:
                return dataSprites.spr_PackageBalls;
            case BallType.Color:
                if (color < 0 || color >= dataSprites.spr_ColorBall.Length)
                {
                    return dataSprites.spr_ColorBall[Random.Range(0, dataSprites.spr_ColorBall.Length)];
                }
                return dataSprites.spr_ColorBall[color];
            case BallType.Row:
                return dataSprites.spr_RowBall;
            case BallType.Column:
                return dataSprites.spr_ColumnBall;

            case BallType.Thriving:
                return dataSprites.spr_Thriving;
            default:
                return null;
        }
    }

    /// <summary>
    /// Serves GetSpriteBlock(BlockType, ...) and returns the first entry whose type matches, or
    /// null.
    /// </summary>
    BlockByType GetBlockData(BlockType type)
    {
        BlockByType data = null;
        for (int i = 0; i < blockData.arrayBlocks.Length; i++)
        {
            data = blockData.arrayBlocks[i];
            if (type == data.type)
            {
                return data;
            }
        }
        return null;
    }

    /// <summary>
    /// Ball targets use the normal ball sprites and return null for a color outside that array. Ice
    /// and flower targets show their first sprite, and unlisted target types fall through to the
    /// block entries.
    /// </summary>
    public Sprite GetSpriteTarget(TargetType type, int color)
    {
        switch (type)
        {
            case TargetType.Ball:
                if (color >= 0 && color < dataSprites.spr_Balls.Length)
                {
                    return dataSprites.spr_Balls[color];
                }
                break;
            case TargetType.BallIce:
                return dataSprites.spr_IceBalls[0];
            case TargetType.Flower:
                return dataSprites.spr_Flowers[0];
            case TargetType.BallLock:
                return dataSprites.spr_LockBall;
            case TargetType.Thriving:
                return dataSprites.spr_Thriving;
            default:
                return GetSpriteBlock(type);
        }
        return null;
    }

    /// <summary>
    /// Finds the first block entry whose target equals type and returns its first image. If that
    /// entry has no images the result is null, and later entries are not searched.
    /// </summary>
    public Sprite GetSpriteBlock(TargetType type)
    {
        BlockByType data = null;
        for (int i = 0; i < blockData.arrayBlocks.Length; i++)
        {
            data = blockData.arrayBlocks[i];
            if (type == data.target)
            {
                if(data.imgs.Length > 0)
                {
                    return data.imgs[0];
                }
                else
                {
                    return null;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// imgs is read in one of two ways. With isColor, slot 0 is the fallback and color c maps to
    /// imgs[c + 1], so color 0 gives imgs[1], while -1 or a too-large color gives imgs[0].
    /// Otherwise strong is 1-based and strong 1 gives imgs[0]. Unlike the ice clamp in
    /// GetSpriteBall, an out-of-range strong falls back to imgs[0], not the last image; for
    /// example, strong 3 with two images gives index 2, which becomes 0.
    /// </summary>
    public Sprite GetSpriteBlock(BlockType type, int strong, int color,bool isColor = false)
    {
        BlockByType data = GetBlockData(type);
        if (data == null || data.imgs.Length <= 0)
        {
            return null;
        }

        if (isColor)
        {
            color = color + 1;
            if (color < 1 || color >= data.imgs.Length)
            {
                color = 0;
            }
            return data.imgs[color];
        }
        else
        {
            strong = strong - 1;
            if (strong < 0 || strong >= data.imgs.Length)
            {
                strong = 0;
            }
            return data.imgs[strong];
        }
    }

    /// <summary>
    /// The first booster entry with this type supplies the icon; the result is null when none
    /// matches.
    /// </summary>
    public Sprite GetSpriteBooster(BoosterType type)
    {
        for (int i = 0; i < boosters.listBoosters.Length; i++)
        {
            if (type == boosters.listBoosters[i].type)
            {
                return boosters.listBoosters[i].img;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns 0 when the booster has no entry.
    /// </summary>
    public int GetLevelUnlock(BoosterType type)
    {
        for (int i = 0; i < boosters.listBoosters.Length; i++)
        {
            if (type == boosters.listBoosters[i].type)
            {
                return boosters.listBoosters[i].levelUnlock;
            }
        }
        return 0;
    }

    /// <summary>
    /// Booster products reuse the booster icons, and coin and both life products use the two
    /// sprites set on this component. Other product types return null.
    /// </summary>
    public Sprite GetSpriteItemIAP(ProductIAPType type)
    {
        switch (type)
        {
            case ProductIAPType.Bomb:
                return GetSpriteBooster(BoosterType.Bomb);
            case ProductIAPType.Coin:
                return spr_Coin;
            case ProductIAPType.Color:
                return GetSpriteBooster(BoosterType.Color);
            case ProductIAPType.Column:
                return GetSpriteBooster(BoosterType.Column);
            case ProductIAPType.UnlimitLife:
            case ProductIAPType.Life:
                return spr_Life;
            case ProductIAPType.Row:
                return GetSpriteBooster(BoosterType.Row);
        }
        return null;
    }

    /// <summary>
    /// Only the six Coin_ package types count as coin packages.
    /// </summary>
    public bool IsPackageCoin(IAPType type)
    {
        return type == IAPType.Coin_1 || type == IAPType.Coin_2 || type == IAPType.Coin_3 || type == IAPType.Coin_4 || type == IAPType.Coin_5 || type == IAPType.Coin_6;
    }

    /// <summary>
    /// Returns the first package with this type, or null.
    /// </summary>
    public PriceProduct GetPackage(IAPType type)
    {
        for (int i = 0; i < shopData.packages.Length; i++)
        {
            if (type == shopData.packages[i].type)
            {
                return shopData.packages[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Maps BlockType to TargetType through the first matching entry, and GetBlockType below maps
    /// the other way. If several entries share a target, the reverse lookup returns the first of
    /// them, so a round trip need not give back the original type.
    /// </summary>
    public TargetType GetTargetBlock(BlockType type)
    {
        for (int i = 0; i < blockData.arrayBlocks.Length; i++)
        {
            if (type == blockData.arrayBlocks[i].type)
            {
                return blockData.arrayBlocks[i].target;
            }
        }
        return TargetType.None;
    }

    public BlockType GetBlockType(TargetType type)
    {
        for (int i = 0; i < blockData.arrayBlocks.Length; i++)
        {
            if (type == blockData.arrayBlocks[i].target)
            {
                return blockData.arrayBlocks[i].type;
            }
        }
        return BlockType.None;
    }
}
