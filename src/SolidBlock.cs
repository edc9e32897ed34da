/*
 * A multi-hit block whose sprite follows its type, strength and colour. Attack lowers strong,
 * spawns a pooled burst and reports a target. The last hit destroys the block and removes it from
 * the container's list, while earlier hits turn it into a plain SolidBlock.
 */
using System.Collections.Generic;
using UnityEngine;

public class SolidBlock : Block
{
    [Header("SolidBlock")]
    public SpriteRenderer sprRender;

    [Header("Scale")]
    public Transform parent;
    public CircleCollider2D circleCollider;

    public override void Init(BlockType type, int strong, int color, bool isLock)
    {
        this.type = type;
        this.color = color;
        this.isLock = isLock;

        // A strength of 0 or less becomes 1, so every block takes at least one hit.
        if (strong <= 0)
            strong = 1;
        this.strong = strong;

        SetSprite();
    }
    public override void SetScaleBlock(float value)
    {
        if (value > 0)
        {
            parent.localScale = new Vector3(value, value, 1);
            circleCollider.radius = 0.55f * value;
        }
    }
    public override void Attack(int color = -1)
    {
        if (strong > 0)
        {
            strong--;
            Effect();

            if (strong <= 0)
            {
                Boom();
                Container.Instance.listBlocks.Remove(this);
            }
            else
            {
                // After one hit, a MetalBlock or SolidColor block loses its rule in IsNearBoom: a
                // MetalBlock with strong 2 is hit once, becomes a SolidBlock and then accepts any
                // colour.
                type = BlockType.SolidBlock;
                SetSprite();
            }
        }
    }

    private bool IsColor()
    {
        return type == BlockType.SolidColor;
    }

    private void SetSprite()
    {
        sprRender.sprite = DataManager.Instance.GetSpriteBlock(type, strong, color, IsColor());
    }

    public override bool IsNearBoom(int color)
    {
        switch (type)
        {
            case BlockType.MetalBlock:
                // A metal block counts only for a negative colour, and a solid colour block only
                // for its own colour.
                return (color < 0);
            case BlockType.SolidColor:
                return (color == this.color);
            default:
                return true;
        }
    }

    private void Effect()
    {
        Vector3 position = cacheTransform.position;

        GameObject boom = PoolManager.Instance.SpawnByType(PoolType.SolidBoom);
        boom.transform.position = position;
        
        Container.Instance.CheckCollectTarget(DataManager.Instance.GetTargetBlock(type), position,-1);
    }
}
