using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// The play screen: header, the target intro before play, and the win, fail and buy-booster popups.
/// </summary>
public class GUI_Play : MonoBehaviour {
    public GUI_Header header;
    public GUI_LevelWin levelWin;
    public GUI_LevelFail levelFail;
    public GUI_BuyBooster buyBooster;

    [Header("Target intro")]
    public GameObject panelTarget;
    public Text txt_Level;
    public Text txt_Limit;
    public GameObject[] targets;
    public Image[] img_Targets;
    public Text[] txt_Targets;
    public float timeTarget = 2f;


    /// <summary>
    /// Opens the screen for the level Container has just loaded.
    /// </summary>
    public void Show() {
        gameObject.SetActive(true);
        levelWin.HidePopup();
        levelFail.HidePopup();
        buyBooster.HidePopup();
        panelTarget.SetActive(false);
        header.Load(Container.Instance.level);
    }

    /// <summary>
    /// Shows the level's targets for timeTarget seconds, then play starts: Container.OnReadyPlay
    /// resets the round, and OnShowTuttorial sets the Play state and starts the tutorial or the
    /// ball drop.
    /// </summary>
    public void ShowTarget() {
        Level level = Container.Instance.level;
        txt_Level.text = "Level " + level.levelNumber;
        txt_Limit.text = level.limit.ToString();
        for (int i = 0; i < targets.Length; i++) {
            bool isTarget = i < level.targets.Length && level.targets[i].type != TargetType.None;
            targets[i].SetActive(isTarget);
            if (isTarget) {
                img_Targets[i].sprite = DataManager.Instance.GetSpriteTarget(level.targets[i].type, level.targets[i].color);
                txt_Targets[i].text = level.targets[i].amount.ToString();
            }
        }
        StopAllCoroutines();
        StartCoroutine(RunTarget());
    }

    IEnumerator RunTarget() {
        panelTarget.SetActive(true);
        SoundManager.Instance.PlaySFX_EF(SoundType.UI_Popup);
        yield return new WaitForSeconds(timeTarget);
        panelTarget.SetActive(false);
        Container.Instance.OnReadyPlay();
        Container.Instance.OnShowTuttorial();
    }

    public void HidePlay() {
        StopAllCoroutines();
        panelTarget.SetActive(false);
        levelWin.HidePopup();
        levelFail.HidePopup();
        buyBooster.HidePopup();
        gameObject.SetActive(false);
    }

    public void ShowWin(int level, int score, int stars) {
        GameManager.Instance.SetState(GameState.Win);
        SoundManager.Instance.PlaySFX_EF(SoundType.UI_Win);
        levelWin.Show(level, score, stars);
    }

    public void ShowFail(bool isBomb) {
        GameManager.Instance.SetState(GameState.Lose);
        SoundManager.Instance.PlaySFX_EF(SoundType.UI_Lose);
        levelFail.Show(isBomb);
    }

    public void ShowBuyBooster(BoosterType type) {
        buyBooster.Show(type);
    }
}
