using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The buildings of the stage shown on the map. A tap on a building of the stage being built opens
/// the upgrade popup; the popup (or the building tutorial) spends the stars and calls DoUpgrade.
/// When every building of that stage is at its top level, the next stage opens.
/// </summary>
public class MapBuilderController : TSingleton<MapBuilderController>
{
    public GUI_StageControler stageControler;
    public GUI_UpgradeBuilding upgradeBuilding;
    public MapBuilding prefab;
    public Transform parentBuildings;
    /// <summary>
    /// Backgrounds of the stage: img1 and img2 of its MapProperty.
    /// </summary>
    public SpriteRenderer[] spr_Bgs;

    private List<MapBuilding> buildings = new List<MapBuilding>();
    private MapBuilding selected;
    private int currentNumber;
    private bool isHidden;

    void Start()
    {
        int chapter = TSingleton<GameManager>.Instance.GetPlayerBuilding().chapter;
        LoadChapter(stageControler.GetMap(chapter), chapter, false);
    }

    /// <summary>
    /// Shows stage number with its buildings at the player's levels: passed stages are fully built,
    /// the stage being built shows the saved levels. isEffect makes the buildings pop in.
    /// </summary>
    public void LoadChapter(MapProperty map, int number, bool isEffect)
    {
        ClearBuildings();
        currentNumber = number;

        spr_Bgs[0].sprite = map.img1;
        spr_Bgs[1].sprite = map.img2;

        PlayerBuilding player = TSingleton<GameManager>.Instance.GetPlayerBuilding();
        for (int i = 0; i < map.buildings.Length; i++)
        {
            MapBuilding building = Instantiate(prefab, parentBuildings);
            building.Load(map.buildings[i], GetLevel(map.buildings[i], number, player));
            building.gameObject.SetActive(!isHidden);
            if (isEffect)
                building.PlayEffect();
            buildings.Add(building);
        }
    }

    int GetLevel(BuildingObject building, int number, PlayerBuilding player)
    {
        if (number < player.chapter)
            return building.levelBuild.Length - 1;
        if (number > player.chapter)
            return 0;
        for (int i = 0; i < player.levelBuilders.Count; i++)
        {
            if (building.id.Equals(player.levelBuilders[i].id))
                return player.levelBuilders[i].level;
        }
        return 0;
    }

    void ClearBuildings()
    {
        for (int i = 0; i < buildings.Count; i++)
        {
            Destroy(buildings[i].gameObject);
        }
        buildings.Clear();
        selected = null;
    }

    bool IsCurrentChapter()
    {
        return currentNumber == TSingleton<GameManager>.Instance.GetPlayerBuilding().chapter;
    }

    /// <summary>
    /// A tapped building. While the building tutorial shows, only its building answers and is
    /// upgraded through it.
    /// </summary>
    public void SelectBuilding(MapBuilding building)
    {
        if (!IsCurrentChapter() || building.IsMaxLevel())
            return;

        TuttorialBuilding tutorial = TSingleton<TuttorialBuilding>.Instance;
        if (tutorial.isShowing)
        {
            if (building == GetFirstBuilding())
            {
                selected = building;
                tutorial.UpradeBuilding(building);
            }
            return;
        }

        selected = building;
        upgradeBuilding.Show(building.GetPriceUpgade());
    }

    /// <summary>
    /// Raises the selected building one level; its price was already spent by the caller. Only a
    /// building of the stage being built below its top level is selected, and a new stage clears it.
    /// </summary>
    public void DoUpgrade()
    {
        if (selected == null)
            return;

        int price = selected.GetPriceUpgade();
        selected.Upgrade();
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.EF_Building);
        TSingleton<GameManager>.Instance.UpdatePlayerBuilding(selected.GetId(), price);
        stageControler.AddStars(TSingleton<GameManager>.Instance.GetPlayerStars());
        selected = null;

        if (IsAllBuilt())
            CompleteChapter();
    }

    bool IsAllBuilt()
    {
        for (int i = 0; i < buildings.Count; i++)
        {
            if (!buildings[i].IsMaxLevel())
                return false;
        }
        return true;
    }

    /// <summary>
    /// The last stage stays as it is once built: there is no next one to open.
    /// </summary>
    void CompleteChapter()
    {
        MapProperty next = stageControler.GetMap(currentNumber + 1);
        if (next == null)
            return;

        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.EF_StageCompleted);
        TSingleton<GameManager>.Instance.UnlockNextChapter();
        stageControler.UnlockStage();
        LoadChapter(next, currentNumber + 1, true);
    }

    /// <summary>
    /// The building the tutorial asks the player to tap (GetFirstBuilding) stays shown.
    /// </summary>
    public void HideBuildings()
    {
        isHidden = true;
        MapBuilding first = GetFirstBuilding();
        for (int i = 0; i < buildings.Count; i++)
        {
            buildings[i].gameObject.SetActive(buildings[i] == first);
        }
    }

    public void ShowBuildings()
    {
        isHidden = false;
        for (int i = 0; i < buildings.Count; i++)
        {
            buildings[i].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// The first building of the stage being built that can still go up a level and whose price the
    /// player has; null when there is none.
    /// </summary>
    public MapBuilding GetFirstBuilding()
    {
        if (!IsCurrentChapter())
            return null;

        int stars = TSingleton<GameManager>.Instance.player.stars;
        for (int i = 0; i < buildings.Count; i++)
        {
            if (!buildings[i].IsMaxLevel() && buildings[i].GetPriceUpgade() <= stars)
                return buildings[i];
        }
        return null;
    }
}
