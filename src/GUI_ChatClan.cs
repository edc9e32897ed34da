using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The team chat panel's ask-for-lives button. After a request is accepted the button waits
/// ClanConfiguare.TimeWaitAsk seconds (4 hours); the start is saved under time_ask_lives, so the
/// wait survives a restart.
/// </summary>
public class GUI_ChatClan : MonoBehaviour
{
    public Button btn_Ask;
    public GameObject txt_Ask;
    public Text txt_Timer;

    private float countTimer;
    private bool isRun;

    public void Show()
    {
        gameObject.SetActive(true);
        LoadCountDown();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void SetCountDown()
    {
        PlayerPrefs.SetString(ClanConfiguare.Key_Time_Ask, DateTime.Now.ToString());
        LoadCountDown();
    }

    /// <summary>
    /// No saved time, or one that cannot be read back, leaves the button ready.
    /// </summary>
    private void LoadCountDown()
    {
        countTimer = 0;
        string saved = PlayerPrefs.GetString(ClanConfiguare.Key_Time_Ask, string.Empty);
        DateTime start;
        if (!string.Empty.Equals(saved) && DateTime.TryParse(saved, out start))
        {
            countTimer = ClanConfiguare.TimeWaitAsk - (float)DateTime.Now.Subtract(start).TotalSeconds;
        }
        SetReady(countTimer <= 0);
        if (isRun)
        {
            ShowTime();
        }
    }

    private void SetReady(bool isReady)
    {
        isRun = !isReady;
        btn_Ask.interactable = isReady;
        txt_Ask.SetActive(isReady);
        txt_Timer.gameObject.SetActive(!isReady);
    }

    void Update()
    {
        if (!isRun)
        {
            return;
        }
        countTimer -= Time.deltaTime;
        if (countTimer <= 0)
        {
            SetReady(true);
            return;
        }
        ShowTime();
    }

    private void ShowTime()
    {
        // E.g. 3725 s shows 01:02:05.
        int hours = Mathf.FloorToInt(countTimer / 3600);
        int minutes = Mathf.FloorToInt((countTimer - hours * 3600) / 60);
        int seconds = Mathf.FloorToInt(countTimer - hours * 3600 - minutes * 60);
        txt_Timer.text = string.Format("{0:00}:{1:00}:{2:00}", hours, minutes, seconds);
    }

    public void Btn_AskLives()
    {
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Click);
        if (isRun)
        {
            return;
        }
        TSingleton<GUI_ClanManager>.Instance.Request_AskGift();
    }
}
