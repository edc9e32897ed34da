/*
 * Unlocks the spin-wheel button at levelUnlock and runs a cooldown between free spins through
 * GUI_Countdown, passing it a PlayerPrefs key. When the countdown reports completion, the button
 * shows "Free" and the popup is given a free spin.
 */
using UnityEngine;
using System;

public class GUI_ButtonSpin : MonoBehaviour {
    private const string Key_Spin = "KEY_SPIN_TIME";
    public GUI_SpinWheel popupSpin;
    public GUI_Countdown countDown;
    public GameObject button;
    public GameObject txt_Time;
    public float time;
    public float levelUnlock;
    private bool isOpen = false;

	// Use this for initialization
	void Start () {
	
	}

    public void Load(int level) {
        if (level >= levelUnlock) {
            // isOpen makes repeated Load calls at unlocked levels do nothing.
            if(isOpen) return;
    
            // Exactly at the unlock level with no saved time, a start time one full period in the
            // past is stored.
            if (level == levelUnlock && string.Empty.Equals(PlayerPrefs.GetString(Key_Spin, string.Empty)))
            {
                PlayerPrefs.SetString(Key_Spin, DateTime.Now.AddSeconds(-time).ToString());
            }
            countDown.InitTimer(OnCompleted, Key_Spin, time);

            button.SetActive(true);
            txt_Time.SetActive(true);
            
            isOpen = true;
            return;
        }
        button.SetActive(false);
        txt_Time.SetActive(false);
    }

	private void OnCompleted(int value, float addTime){
        // A positive value means the spin is ready. Otherwise the timer restarts with time minus
        // addTime remaining.
        if (value > 0) {
            countDown.FinishTimer ("Free");
            popupSpin.SetFreeSpin();
		}else
        {
            countDown.RunTimer(time - addTime);
        }
	}

    public void Btn_Spin() {
        popupSpin.Show();
    }

    public void RunTimer(){
        countDown.RunTimer(time);
    }
}
