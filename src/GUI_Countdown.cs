using System;
using UnityEngine;
using UnityEngine.UI;

public class GUI_Countdown : MonoBehaviour
{
    public Text txt_Timer;
    private float countTimer;
    private bool isRun;
    private Action<int, float> OnCompleted;
    private string prefsKey;

    private void Start()
    {

    }

    public void InitTimer(Action<int, float> OnCompleted, string prefsKey, float time)
    {
        this.OnCompleted = OnCompleted;
        this.prefsKey = prefsKey;
        // A missing key falls back to the current time, so a first run sees about zero seconds
        // elapsed and reports zero completed cycles.
        string timeKey = PlayerPrefs.GetString(prefsKey, DateTime.Now.ToString());

        DateTime start = DateTime.Parse(timeKey);
        var totalSecondStart = (float)(DateTime.Now.Subtract(start)).TotalSeconds;
        // Splits the elapsed time into whole cycles and a remainder; with time 60 and 150 seconds
        // elapsed, count is 2 and 30 is passed on.
        int count = (int)(totalSecondStart / time);
        OnCompleted(count, (totalSecondStart - count*time)); 
    }

    /// <summary>
    /// Update then decrements countTimer every frame while isRun is set.
    /// </summary>
    public void RunTimer(float timeStart)
    {
        countTimer = timeStart;
        isRun = true;
    }

    /// <summary>
    /// Saving here stores the current moment as the next cycle's start.
    /// </summary>
    public void FinishTimer(string text)
    {
        txt_Timer.text = text;
        isRun = false;
        SaveTime();
    }

    private void Update()
    {
        if (isRun)
        {
            CountTime();
        }
    }

    private void OnCompeltedTimer()
    {
        isRun = false;
        SaveTime();
        // One cycle finished, with no leftover seconds.
        if (OnCompleted != null) OnCompleted(1, 0f);
    }

    public void SaveTime(double addTime = 0)
    {
        // A positive addTime backdates the stored start; addTime 30 makes the next InitTimer see
        // 30 seconds already elapsed.
        PlayerPrefs.SetString(prefsKey, DateTime.Now.AddSeconds(-addTime).ToString());
    }

    private void CountTime()
    {
        countTimer -= Time.deltaTime;
        if (countTimer <= 0)
        {
            OnCompeltedTimer();
            return;
        }
        if (gameObject.activeSelf)
        {
            // For 3725 seconds this gives 1, 2 and 5, shown as "01:02:05".
            int hours = Mathf.FloorToInt(countTimer / 3600);
            int min = Mathf.FloorToInt((countTimer - hours*3600) / 60);
            int sec = Mathf.FloorToInt(countTimer - hours*3600 - min*60);

            if (hours >= 1)
            {
                txt_Timer.text = string.Empty + string.Format("{0:00}:{1:00}:{2:00}", hours, min, sec);
            }
            else
            {
                txt_Timer.text = string.Empty + string.Format("{0:00}:{1:00}", min, sec);
            }
        }
    }
}
