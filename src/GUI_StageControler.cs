/*
 * Builds and drives the stage selection panel. InitStages runs once, copying maps from builderData
 * in a repeating cycle until their stars cover three per level, and creates a tile for each. Maps
 * met again in later cycles are renumbered and repriced. The player's current chapter,
 * stageNumber, decides each tile's lock, background and star count. The panel slides between open
 * and closed positions through animMove, and stageNumber moves forward as stages are completed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GUI_StageControler : MonoBehaviour
{
    public RectTransform rect;
    public AnimationMove animMove;
    public GameObject mask;
    public GameObject bgStage;

    public Vector2 openPosition;
    public Vector2 closePosition;

    public bool isOpened;

    public Sprite[] previews;

    [Header(" Load Stage")]
    public BuilderData builderData;
    public GameObject prefab;
    public Transform gridPrarent;

    public List<GUI_Stage> cacheStages;
    public Sprite bg_Disable;
    public Sprite bg_Final;
    public Sprite bg_Progress;

    public int stageNumber;
    private bool isLoaded;

    void Start()
    {

    }

    public void InitStages()
    {
        if (isLoaded)
            return;

        // stageNumber is 1-based: stages below it are done, it is the one in progress, and those
        // above are locked.
        stageNumber = TSingleton<GameManager>.Instance.GetPlayerBuilding().chapter;
        int maxStars = TSingleton<GameManager>.Instance.MaxLevel * 3;
        
        int totalStars = 0;
        int mapIndex = 0;

        while (totalStars < maxStars)
        {
            if (mapIndex >= builderData.mapBuilding.Count)
                mapIndex = 0;
            MapProperty stage = CopyStage(builderData.mapBuilding[mapIndex]);

            // The number passed is the position the new tile will take, one past the tiles already
            // made.
            HandleDuplicateStage(stage, cacheStages.Count + 1);
            LoadStage(stage);

            totalStars += stage.stars;
            mapIndex++;
        }
        
        isLoaded = true;
    }

    /// <summary>
    /// Deep-copies the map so that repricing a repeat does not change the shared builderData asset.
    /// A null map gives an empty MapProperty.
    /// </summary>
    private MapProperty CopyStage(MapProperty map)
    {
        MapProperty copy = new MapProperty();
        if (map != null)
        {
            copy.number = map.number;
            copy.icon = map.icon;
            copy.img1 = map.img1;
            copy.img2 = map.img2;
            copy.stars = map.stars;
            copy.path = new Vector2[map.path.Length];

            for (int i = 0; i < copy.path.Length; i++)
            {
                copy.path[i] = map.path[i];
            }

            copy.buildings = new BuildingObject[map.buildings.Length];
            for (int i = 0; i < copy.buildings.Length; i++)
            {
                BuildingObject building = new BuildingObject();
                building.id = map.buildings[i].id;
                building.name = map.buildings[i].name;
                building.position = map.buildings[i].position;
                building.levelBuild = new LevelBuilding[map.buildings[i].levelBuild.Length];

                for (int j = 0; j < building.levelBuild.Length; j++)
                {
                    building.levelBuild[j] = new LevelBuilding();
                    building.levelBuild[j].img = map.buildings[i].levelBuild[j].img;
                    building.levelBuild[j].price = map.buildings[i].levelBuild[j].price;
                }

                copy.buildings[i] = building;    
            }
        }

        return copy;
    }

    /// <summary>
    /// Picks a preview from the 1-based number, wrapping past the end: with 4 previews, number 6
    /// gives previews[1]. Numbers of 0 or below give null.
    /// </summary>
    private Sprite GetImagePreview(int number)
    {
        if(number > 0 && number <= previews.Length)
            return previews[number - 1];
        if (number > previews.Length)
            return previews[(number - 1) % previews.Length];
        return null;
    }

    /// <summary>
    /// A map whose list position is past its own number is a repeat. It gets the new number, a
    /// wrapped preview and fresh prices. Level j, from 1 up, costs 4+j, and level 0 is free. A
    /// building with three levels therefore costs 5 and 6, adding 11 stars.
    /// </summary>
    private void HandleDuplicateStage(MapProperty map, int number)
    {
        if(number > map.number)
        {
            map.number = number;
            map.icon = GetImagePreview(number);
            map.stars = 0;
            for (int i = 0; i < map.buildings.Length; i++)
            {
                for (int j = 1; j < map.buildings[i].levelBuild.Length; j++)
                {
                    map.buildings[i].levelBuild[j].price = 4 + j;
                    map.stars += (4 + j);
                }
            }
        }
    }

    private void LoadStage(MapProperty prop)
    {
        GameObject stage = Instantiate(prefab, gridPrarent);
        GUI_Stage guiStage = stage.GetComponent<GUI_Stage>();

        if (guiStage != null)
        {
            cacheStages.Add(guiStage);
            // Read after the Add, so the first tile gets 1 and matches stageNumber's numbering.
            int idx = cacheStages.Count;
            guiStage.Load(idx, this);

            guiStage.SetStage(prop, GetStarsBuilding(idx, prop.stars),  stageNumber < idx);
            guiStage.SetFirst();
            stage.name = "stage_" + idx;
        }        
    }

    /// <summary>
    /// With stageNumber 3, stage 2 shows its full star total, stage 3 the player's current stars,
    /// and stage 4 shows 0.
    /// </summary>
    private int GetStarsBuilding(int index, int maxStar)
    {
        if (stageNumber > index)
            return maxStar;

        if (stageNumber == index)
            return TSingleton<GameManager>.Instance.GetPlayerStars();

        return 0;
    }

    #region Stage View
    public void BtnClick_Map()
    {
        if (isOpened)
            CloseStage();
        else
            OpenStage();
    }
    
    private void HideStage()
    {
        bgStage.SetActive(false);
    }

    /// <summary>
    /// Clears the hide callback so that a close still in progress does not hide the background
    /// after reopening.
    /// </summary>
    private void OpenStage()
    {
        mask.SetActive(true);
        bgStage.SetActive(true);
        animMove.OnCompleted = null;
        // Starts from the current position, so toggling during a slide carries on from where the
        // panel is.
        animMove.Play(rect.anchoredPosition, openPosition);
        isOpened = true;
    }

    private void CloseStage()
    {
        mask.SetActive(false);
        // The background stays visible during the slide and is hidden only when it finishes.
        animMove.OnCompleted = HideStage;
        animMove.Play(rect.anchoredPosition, closePosition);
        isOpened = false;
    }

    public Sprite GetSpriteBg(int number)
    {
        if (stageNumber < number) return bg_Disable;
        if (stageNumber == number) return bg_Progress;
        return bg_Final;
    }

    /// <summary>
    /// Only stages up to the current one can be loaded.
    /// </summary>
    public void BtnClick_LoadStage(int number)
    {
        if(stageNumber >= number)
        {
            TSingleton<MapBuilderController>.Instance.LoadChapter(GetMap(number), number, true);
            CloseStage();
        }
    }

    public MapProperty GetMap(int number)
    {
        // Makes sure the tiles exist before lookup; after the first call isLoaded makes this a
        // no-op.
        InitStages();
        number--;
        if (number < 0 || number >= cacheStages.Count)
            return null;

        return cacheStages[number].GetMap();
    }

    /// <summary>
    /// Replaces the current stage's star text with value rather than adding to it.
    /// </summary>
    public void AddStars(int value)
    {
        cacheStages[stageNumber - 1].SetStars(value);
    }

    /// <summary>
    /// Marks the current tile as finished, then advances and marks the next as in progress. A tile
    /// for stageNumber + 1 must already exist.
    /// </summary>
    public void UnlockStage()
    {
        cacheStages[stageNumber - 1].UnlockStage(bg_Final, false);
        stageNumber++;
        cacheStages[stageNumber - 1].UnlockStage(bg_Progress, false);
    }
    #endregion
}
