/*
 * Drives one booster slot in the HUD. A locked slot shows its unlock level; an unlocked slot shows
 * its count, or a plug when the count is empty. The click state swaps the icon for an animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUI_BoosterProperty : MonoBehaviour {
    public BoosterType type;
    public Text txt_Number;
    public Image img;
    public GameObject img_lock;
    public Text txt_Level;
    public GameObject plug;
    public GameObject animation;
    public bool isClick;
    public bool isUnlock;

	// Use this for initialization
	void Start () {
        animation.SetActive(false);
	}

    public void SetNumber(int number) {
        // Locked slots ignore counts so the lock display is not overwritten.
        if (!isUnlock) return;
        // A count of zero or less hides the number and shows the plug; the old number text is left
        // unchanged.
        bool hasBooster = number > 0;
        if (hasBooster) {
            txt_Number.text = number.ToString();
        }
        txt_Number.gameObject.SetActive(hasBooster);
        plug.SetActive(!hasBooster);
    }

    public void CheckUnlock(int openLevel, int levelUnlock) {
        // For example, openLevel 7 and levelUnlock 8 lock the slot with "Level 8"; openLevel 8
        // unlocks it.
        if (openLevel >= levelUnlock) {
            SetUnlock();
            return;
        }
        SetLock(levelUnlock);
    }

    private void SetLock(int level) {
        isUnlock = false;
        txt_Number.gameObject.SetActive(false);
        img_lock.SetActive(true);
        txt_Level.gameObject.SetActive(true);
        txt_Level.text = "Level " + level;
        plug.SetActive(false);
    }

    /// <summary>
    /// The plug is left as it was here. GUI_Boosters.UpdateNumber calls SetNumber right after
    /// CheckUnlock to set both the number and the plug.
    /// </summary>
    private void SetUnlock() {
        isUnlock = true;
        txt_Number.gameObject.SetActive(true);
        img_lock.SetActive(false);
        txt_Level.gameObject.SetActive(false);
    }

    public void OnClicked(bool state) {
        isClick = state;
        img.gameObject.SetActive(!state);
        animation.SetActive(state);
    }
}
