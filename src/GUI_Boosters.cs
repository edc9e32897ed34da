/*
 * Manages the booster slots in the play scene. It loads their icons once, refreshes lock state and
 * counts from player data, and tracks a single selected booster. Clicking a slot toggles the
 * selection, opens the buy popup when none are owned, and tells the container's booster manager
 * which type is active; the effectActive marker follows the selected slot. DragItem passes the
 * selected type to DragBoosters. UsedBooster spends one booster and clears the selection, and it
 * charges nothing while a tutorial runs.
 */
using UnityEngine;

public class GUI_Boosters : MonoBehaviour {
    public GUI_BoosterProperty[] arrayBoosters;
    public GUI_Play playScene;
    public Transform effectActive;
    public TutorialManager tuttorials;
    public DragBoosters dragItem;
    private GUI_BoosterProperty boosterSelected;
    private PlayerProperty playerData;
    private bool isLoaded = false;

	// Use this for initialization
	void Start () {
        LazyLoad();
	}

    /// <summary>
    /// Called from both Start and UpdateNumber so the data is ready whichever runs first; isLoaded
    /// limits it to one run.
    /// </summary>
    private void LazyLoad() {
        if (isLoaded) return;
        isLoaded = true;
        GameManager.Instance.LoadData();
        // GetNumberBooster reads counts through this reference, which is taken after LoadData.
        playerData = GameManager.Instance.player;
        foreach (GUI_BoosterProperty booster in arrayBoosters) {
            booster.img.sprite = DataManager.Instance.GetSpriteBooster(booster.type);
        }
    }

    public void UpdateNumber() {
        LazyLoad();
        int openLevel = GameManager.Instance.player.openLevel;
        foreach (GUI_BoosterProperty booster in arrayBoosters) {
            // The lock is set before the count because SetNumber does nothing on locked slots.
            booster.CheckUnlock(openLevel, DataManager.Instance.GetLevelUnlock(booster.type));
            booster.SetNumber(GetNumberBooster(booster.type));
        }
    }

    public Vector3 GetPositionBooster(BoosterType type) {
        foreach (GUI_BoosterProperty booster in arrayBoosters) {
            if (booster.type == type) {
                Vector3 position = booster.transform.position;
                // z is zeroed so callers get a point on the z = 0 plane. An unmatched type returns
                // Vector3.zero.
                position.z = 0;
                return position;
            }
        }
        return Vector3.zero;
    }

    private int GetNumberBooster(BoosterType type) {
        switch (type) {
            case BoosterType.Bomb:
                return playerData.boosterBomb;
            case BoosterType.Row:
                return playerData.boosterRow;
            case BoosterType.Color:
                return playerData.boosterColor;
            case BoosterType.Column:
                return playerData.boosterColumn;
            default:
                return 0;
        }
    }

    private void UnselectBooster() {
        if (null != boosterSelected) {
            boosterSelected.OnClicked(false);
        }
        effectActive.gameObject.SetActive(false);
        boosterSelected = null;
        // The selection is cleared by passing false; Bomb is passed as the type whatever was
        // selected before.
        Container.Instance.boosterManager.SelectBooster(false, BoosterType.Bomb);
    }

    public void Btn_ClickBooster(GUI_BoosterProperty booster) {
        // Locked slots, and clicks while the booster manager is playing, are ignored without a
        // sound. After the game ends the click still plays a sound but changes nothing.
        if (!booster.isUnlock || Container.Instance.boosterManager.isPlaying) return;
        SoundManager.Instance.PlaySFX_EF(SoundType.UI_Click);
        if (Container.Instance.isEndGame) return;

        // Clicking the selected slot again deselects it.
        if (booster.isClick) {
            booster.OnClicked(false);
            effectActive.gameObject.SetActive(false);
            boosterSelected = null;
            Container.Instance.boosterManager.SelectBooster(false, BoosterType.Bomb);
        } else if (tuttorials.IsTutoring() || GetNumberBooster(booster.type) > 0) {
            booster.OnClicked(true);
            effectActive.position = booster.transform.position;
            effectActive.gameObject.SetActive(true);
            // The previous slot is switched off so only one slot appears clicked.
            if (null != boosterSelected) {
                boosterSelected.OnClicked(false);
            }
            boosterSelected = booster;
            Container.Instance.boosterManager.SelectBooster(true, booster.type);
        } else {
            // With none owned, the buy popup opens and any earlier selection is cleared.
            playScene.ShowBuyBooster(booster.type);
            UnselectBooster();
        }
        // The tutorial is rechecked after every click that gets past the early returns.
        tuttorials.CheckTuttorial();
    }

    public void DragItem() {
        if (null != boosterSelected) {
            dragItem.SetDragItem(boosterSelected.type);
        }
    }

    /// <summary>
    /// Clears only the HUD selection; unlike UnselectBooster, it does not notify the booster
    /// manager.
    /// </summary>
    public void Reset() {
        if (null != boosterSelected) {
            boosterSelected.OnClicked(false);
        }
        boosterSelected = null;
        effectActive.gameObject.SetActive(false);
    }

    public void UsedBooster() {
        if (null != boosterSelected) {
            // During a tutorial the booster is neither charged nor logged.
            if (!tuttorials.IsTutoring()) {
                // The event name is built from the slot GameObject's name.
                AnalyticController.Instance.LogEvent("user_boost_" + boosterSelected.name);
                GameManager.Instance.UpdateBooster(boosterSelected.type, -1);
                boosterSelected.SetNumber(GetNumberBooster(boosterSelected.type));
            }
            boosterSelected.OnClicked(false);
        }
        boosterSelected = null;
        effectActive.gameObject.SetActive(false);
        tuttorials.CheckTuttorial();
    }
}
