using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Countdown text that calls back once when it reaches zero.
/// </summary>
public class GUI_TimeDown : MonoBehaviour
{
    public Text txt_Timer;
    private float timeEnd;
    private bool isRun;
    private Action OnDone;

    /// <summary>
    /// The end is kept as a moment in game time, so the count stays right while the timer is
    /// hidden; a hidden timer calls back on its first frame shown after the end.
    /// </summary>
    public void RunTimer(float seconds, Action onDone)
    {
        timeEnd = Time.time + seconds;
        OnDone = onDone;
        isRun = true;
        ShowTime(seconds);
    }

    /// <summary>
    /// Stops without calling back.
    /// </summary>
    public void Stop()
    {
        isRun = false;
        OnDone = null;
    }

    void Update()
    {
        if (!isRun)
        {
            return;
        }

        float countTimer = timeEnd - Time.time;
        if (countTimer <= 0)
        {
            isRun = false;
            ShowTime(0);
            Action done = OnDone;
            OnDone = null;
            if (done != null) done();
            return;
        }
        ShowTime(countTimer);
    }

    private void ShowTime(float countTimer)
    {
        if (countTimer < 0)
        {
            countTimer = 0;
        }
        // E.g. 3725 s shows 01:02:05 and 125 s shows 02:05.
        int hours = Mathf.FloorToInt(countTimer / 3600);
        int minutes = Mathf.FloorToInt((countTimer - hours * 3600) / 60);
        int seconds = Mathf.FloorToInt(countTimer - hours * 3600 - minutes * 60);
        if (hours >= 1)
        {
            txt_Timer.text = string.Format("{0:00}:{1:00}:{2:00}", hours, minutes, seconds);
        }
        else
        {
            txt_Timer.text = string.Format("{0:00}:{1:00}", minutes, seconds);
        }
    }
}
