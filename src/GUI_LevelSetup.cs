using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The popup before a level: its number, the stars already won, its targets from the level's JSON
/// and the Play button, which spends a life and starts the level.
/// </summary>
public class GUI_LevelSetup : Popup {
    [Header("Level")]
    public GUI_Map mapScene;
    public Text txt_Level;
    public GameObject[] stars;
    public GameObject[] targets;
    public Image[] img_Targets;
    public Text[] txt_Targets;
    public GameObject obj_Lucky;
    public Button btn_Play;
    public GameObject btn_Close;

    /// <summary>
    /// A lucky level starts with every target amount divided by this.
    /// </summary>
    public int ratioLucky = 2;

    private int level;


    public void Show(int level) {
        this.level = level;
        txt_Level.text = "Level " + level;

        int star = GameManager.Instance.GetStarByLevel(level);
        for (int i = 0; i < stars.Length; i++) {
            stars[i].SetActive(star > i);
        }

        // The targets are read from the level file; Btn_Play loads it again, because loading the
        // board edits the Level in place.
        Container container = Container.Instance;
        container.LoadJsonLevel(level);
        bool isLoaded = null != container.level && container.level.levelNumber == level;
        bool isLucky = GameManager.Instance.IsLuckyLevel(level);
        for (int i = 0; i < targets.Length; i++) {
            if (!isLoaded || i >= container.level.targets.Length || container.level.targets[i].type == TargetType.None) {
                targets[i].SetActive(false);
                continue;
            }
            TargetMaker target = container.level.targets[i];
            img_Targets[i].sprite = DataManager.Instance.GetSpriteTarget(target.type, target.color);
            txt_Targets[i].text = (isLucky ? target.amount / ratioLucky : target.amount).ToString();
            targets[i].SetActive(true);
        }
        obj_Lucky.SetActive(isLucky);
        // A level without a file cannot be played.
        btn_Play.interactable = isLoaded;
        btn_Close.SetActive(true);
        ShowPopup();
    }

    /// <summary>
    /// The first-play tutorial: the open level with no way to close, so Play is the only step.
    /// </summary>
    public void ShowFirst() {
        Show(GameManager.Instance.player.openLevel);
        btn_Close.SetActive(false);
    }

    /// <summary>
    /// The Play button's position on the main canvas, for the tutorial hand.
    /// </summary>
    public Vector2 GetPositionPlay() {
        return GUIManager.Instance.WorldToCanvasPosition(btn_Play.transform.position);
    }

    public void Btn_Play() {
        SoundManager.Instance.PlaySFX_EF(SoundType.UI_Click);
        Container container = Container.Instance;
        container.LoadJsonLevel(level);
        if (null == container.level || container.level.levelNumber != level) {
            return;
        }
        // Without a life the buy-life popup opens instead.
        if (!mapScene.life.UseLife()) {
            HidePopup();
            mapScene.Btn_BuyLife();
            return;
        }
        GameManager.Instance.levelPlayed = level;
        if (GameManager.Instance.IsLuckyLevel(level)) {
            container.ReduceTarget(ratioLucky);
        }
        container.level = TSingleton<SmartLevel>.Instance.OnSmartLevel(container.level);

        TuttorialBuilding tuttorial = TSingleton<TuttorialBuilding>.Instance;
        if (tuttorial.isShowing) {
            tuttorial.Close();
        }
        // ShowPlay hides this popup and the map and builds the board; PrepareLevel runs the target
        // intro, at whose end play starts.
        GUIManager.Instance.ShowPlay();
        GUIManager.Instance.PrepareLevel();
    }

    public void Btn_Close() {
        SoundManager.Instance.PlaySFX_EF(SoundType.UI_Popup);
        GameManager.Instance.SetState(GameState.Map);
        HidePopup();
    }
}
