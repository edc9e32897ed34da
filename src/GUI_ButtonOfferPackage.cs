/*
 * Shows a countdown for a time-limited offer and hides the button when the time runs out. Clicking
 * the button opens the map's shop.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class GUI_ButtonOfferPackage : MonoBehaviour
{
    public Text txt_Timer;
    private float bonus;
    private float countTimer;
    private bool isSaling = false;

    public void SaleOffer(float bonus, DateTime dayFinish) {
        this.bonus = bonus;
        // Remaining seconds are measured from the local clock at call time. A finish time already
        // past gives zero or less, so the first Update hides the button.
        countTimer = (float)dayFinish.Subtract(DateTime.Now).TotalSeconds;
        isSaling = true;
        this.gameObject.SetActive(true);
    }

    public void Expired()
    {
        isSaling = false;
        this.gameObject.SetActive(false);
    }

    void Update()
    {
        if (isSaling) {
            CountTime();
        }
    }

    private void CountTime() {
        // The countdown uses frame time rather than reading the clock again.
        countTimer -= Time.deltaTime;
        if (countTimer <= 0) {
            Expired();
        } else {
            if (this.gameObject.activeSelf) {
                // For example, 3725 s gives 1 h, 2 min, 5 s and shows "01:02:05". Below one hour,
                // 125 s shows "02:05".
                int hours = Mathf.FloorToInt(countTimer / 3600.0f);
                int minutes = Mathf.FloorToInt((countTimer - hours * 3600) / 60.0f);
                int seconds = Mathf.FloorToInt(countTimer - hours * 3600 - minutes * 60);
                if (hours >= 1) {
                    txt_Timer.text = string.Empty + string.Format("{0:00}:{1:00}:{2:00}", hours, minutes, seconds);
                } else {
                    txt_Timer.text = string.Empty + string.Format("{0:00}:{1:00}", minutes, seconds);
                }
            }
        }
    }

    public void BtnClick() {
        GUIManager.Instance.mapScene.Btn_Shop();
    }
}
