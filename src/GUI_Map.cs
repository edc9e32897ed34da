using UnityEngine;

/// <summary>
/// The chapter map screen. Show is where the map's own parts start: header, lives, chapter markers,
/// gift icons, daily and spin buttons, the first-play and building tutorials and level gifts.
/// </summary>
public class GUI_Map : MonoBehaviour {
    public GUI_MapHeader header;
    public GUI_Life life;
    public GUI_LevelSetup levelSetup;
    public GUI_BuyLife buyLife;
    public GUI_NotEnoughStars notEnoughStars;
    public GUI_ButtonDaily buttonDaily;
    public GUI_ButtonSpin buttonSpin;
    public GiftManager giftManager;

    // The map is the first screen, so it starts itself.
    void Start() {
        Show();
    }

    public void Show() {
        GameManager.Instance.LoadData();
        gameObject.SetActive(true);
        GameManager.Instance.SetState(GameState.Map);
        header.Load();
        life.UpdateLife();

        int openLevel = GameManager.Instance.player.openLevel;
        // Reloads the open level's chapter so newly opened levels and stars show and the player
        // marker stands on the open level.
        MapMaker mapMaker = TSingleton<MapMaker>.Instance;
        mapMaker.LoadCurrentPlayer();
        LoadGifts(mapMaker);

        buttonDaily.CheckDaily();
        buttonSpin.Load(openLevel);
        TSingleton<TuttorialBuilding>.Instance.ShowTuttorial();
        // A gift passed on the way to the open level is granted and shown.
        giftManager.BonusGift();
    }

    /// <summary>
    /// Gift icons for the levels of the shown chapter (also after paging, from MapMaker.LoadCompleted);
    /// nothing until MapMaker has read its chapters.
    /// </summary>
    public void LoadGifts(MapMaker mapMaker) {
        if (mapMaker.levelChapters == null || mapMaker.number < 1 || mapMaker.number > mapMaker.levelChapters.Length) {
            return;
        }
        int start = mapMaker.levelChapters[mapMaker.number - 1].start;
        int count = Mathf.Min(mapMaker.levelChapters[mapMaker.number - 1].positionX.Length, mapMaker.levels.Length);
        giftManager.GetGift(start, start + count - 1);
    }

    public void HideMap() {
        gameObject.SetActive(false);
    }

    public void ShowLevelSetup(int level) {
        levelSetup.Show(level);
    }

    public void UpdateCoin() {
        header.Load();
    }

    public void Btn_BuyLife() {
        SoundManager.Instance.PlaySFX_EF(SoundType.UI_Click);
        buyLife.Show();
    }

    public void Btn_Shop() {
        SoundManager.Instance.PlaySFX_EF(SoundType.UI_Click);
        GUIManager.Instance.shop.Show();
    }

    /// <summary>
    /// Shares the last completed level with its best score; with nothing completed, level 1 with 0.
    /// </summary>
    public void Btn_Share() {
        SoundManager.Instance.PlaySFX_EF(SoundType.UI_Click);
        GameManager gameManager = GameManager.Instance;
        int level = Mathf.Max(1, gameManager.player.openLevel - 1);
        int score = level <= gameManager.playerScores.Count ? gameManager.playerScores[level - 1] : 0;
        FacebookManager.Instance.DoShare(level.ToString(), score.ToString());
    }

    /// <summary>
    /// Stars come from playing, so the not-enough-stars popup offers the open level.
    /// </summary>
    public void Btn_Play() {
        SoundManager.Instance.PlaySFX_EF(SoundType.UI_Click);
        GameManager.Instance.SetState(GameState.Map);
        ShowLevelSetup(GameManager.Instance.player.openLevel);
    }

    public void ShowNotEnoughStar() {
        notEnoughStars.Show();
    }
}
