using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// The lives counter of the map. It owns regeneration: below Max_Lives one life comes back every
/// timeLife seconds, counted from the time of the last regeneration saved under LastTimeLife, so
/// lives earned while the game was closed are added on the next load. Unlimited life runs for the
/// seconds saved under Time_UnlimitLife from the moment saved under LastTime_UnlimitLife.
/// </summary>
public class GUI_Life : MonoBehaviour {
    public Text txt_Life;
    public Text txt_Timer;
    public GameObject img_Unlimit;

    private DateTime lastTimeLife;
    private DateTime startUnlimit;
    private int timeUnlimit;
    private bool isLoaded = false;

    void Start() {
        UpdateLife();
    }

    void Update() {
        UpdateLife();
    }

    private void LazyLoad() {
        if (isLoaded) return;
        isLoaded = true;
        GameManager.Instance.LoadData();
        PlayerProperty player = GameManager.Instance.player;

        lastTimeLife = LoadTime(Configuare.Key_TimeLife);
        // Lives below the maximum with no saved time start their countdown now.
        if (player.life < Configuare.Max_Lives && !PlayerPrefs.HasKey(Configuare.Key_TimeLife)) {
            SaveLastTimeLife(DateTime.Now);
        }

        // GameManager saves the UnlimitLife flag but does not read it back, so it is restored here.
        // The flag counts only with a saved start; without one the period reads as long over.
        bool hasUnlimit = PlayerPrefs.HasKey(Configuare.Key_LastTimeUnLimit);
        startUnlimit = hasUnlimit ? LoadTime(Configuare.Key_LastTimeUnLimit) : DateTime.MinValue;
        timeUnlimit = PlayerPrefs.GetInt(Configuare.Key_StartTimeUnLimit, Configuare.Time_UnlimitLife);
        if (hasUnlimit && PlayerPrefs.GetInt(Configuare.Key_LimitLife, 0) > 0) {
            player.isUnlimitLife = true;
        }
    }

    /// <summary>
    /// Adds the lives regenerated since the last regeneration, ends an expired unlimited life and
    /// refreshes the texts.
    /// </summary>
    public void UpdateLife() {
        LazyLoad();
        DateTime now = DateTime.Now;
        PlayerProperty player = GameManager.Instance.player;

        double unlimitLeft = 0;
        if (player.isUnlimitLife) {
            unlimitLeft = startUnlimit.AddSeconds(timeUnlimit).Subtract(now).TotalSeconds;
            if (unlimitLeft <= 0) {
                player.isUnlimitLife = false;
                PlayerPrefs.SetInt(Configuare.Key_LimitLife, 0);
            }
        }

        double lifeLeft = 0;
        if (player.life < Configuare.Max_Lives) {
            // A clock set back never makes the wait longer than one period.
            if (lastTimeLife > now) {
                SaveLastTimeLife(now);
            }
            double elapsed = now.Subtract(lastTimeLife).TotalSeconds;
            int count = (int)(elapsed / Configuare.timeLife);
            if (count > 0) {
                int life = Mathf.Min(Configuare.Max_Lives, player.life + count);
                SaveLastTimeLife(lastTimeLife.AddSeconds(count * Configuare.timeLife));
                GameManager.Instance.SetLife(life);
                elapsed = now.Subtract(lastTimeLife).TotalSeconds;
            }
            lifeLeft = Configuare.timeLife - elapsed;
        }
        ShowLife(player, unlimitLeft, lifeLeft);
    }

    /// <summary>
    /// Spends one life to start a level; unlimited life spends nothing. Returns false with no life
    /// left. Leaving the maximum starts the regeneration countdown.
    /// </summary>
    public bool UseLife() {
        UpdateLife();
        GameManager gameManager = GameManager.Instance;
        if (!gameManager.IsHasLife()) {
            return false;
        }
        if (gameManager.player.isUnlimitLife) {
            return true;
        }
        if (gameManager.player.life >= Configuare.Max_Lives) {
            SaveLastTimeLife(DateTime.Now);
        }
        gameManager.SetLife(gameManager.player.life - 1);
        UpdateLife();
        return true;
    }

    /// <summary>
    /// Lives are capped at Max_Lives.
    /// </summary>
    public void AddLife(int number) {
        UpdateLife();
        int life = Mathf.Min(Configuare.Max_Lives, GameManager.Instance.player.life + number);
        GameManager.Instance.SetLife(life);
        UpdateLife();
    }

    /// <summary>
    /// Starts unlimited life for the given seconds; time still left of a running one is added.
    /// </summary>
    public void AddTimeLimit(int seconds) {
        UpdateLife();
        DateTime now = DateTime.Now;
        PlayerProperty player = GameManager.Instance.player;
        int left = Mathf.Max(0, (int)startUnlimit.AddSeconds(timeUnlimit).Subtract(now).TotalSeconds);
        startUnlimit = now;
        timeUnlimit = left + seconds;
        PlayerPrefs.SetString(Configuare.Key_LastTimeUnLimit, now.Ticks.ToString());
        PlayerPrefs.SetInt(Configuare.Key_StartTimeUnLimit, timeUnlimit);
        PlayerPrefs.SetInt(Configuare.Key_LimitLife, 1);
        player.isUnlimitLife = true;
        UpdateLife();
    }

    private void ShowLife(PlayerProperty player, double unlimitLeft, double lifeLeft) {
        img_Unlimit.SetActive(player.isUnlimitLife);
        txt_Life.text = player.life.ToString();
        if (player.isUnlimitLife) {
            txt_Timer.text = FormatTime(unlimitLeft);
        } else if (player.life >= Configuare.Max_Lives) {
            txt_Timer.text = "Full";
        } else {
            txt_Timer.text = FormatTime(lifeLeft);
        }
    }

    /// <summary>
    /// 3725 s shows 01:02:05; under an hour only minutes and seconds show, e.g. 125 shows 02:05.
    /// </summary>
    private static string FormatTime(double time) {
        int total = Mathf.Max(0, Mathf.CeilToInt((float)time));
        int hours = total / 3600;
        int minutes = (total - hours * 3600) / 60;
        int seconds = total - hours * 3600 - minutes * 60;
        if (hours >= 1) {
            return string.Format("{0:00}:{1:00}:{2:00}", hours, minutes, seconds);
        }
        return string.Format("{0:00}:{1:00}", minutes, seconds);
    }

    private void SaveLastTimeLife(DateTime time) {
        lastTimeLife = time;
        PlayerPrefs.SetString(Configuare.Key_TimeLife, time.Ticks.ToString());
    }

    /// <summary>
    /// Times are saved as ticks, so reading them does not depend on the culture's date format. A
    /// missing or unreadable value reads as now.
    /// </summary>
    private static DateTime LoadTime(string key) {
        long ticks;
        if (long.TryParse(PlayerPrefs.GetString(key, string.Empty), out ticks)) {
            return new DateTime(ticks);
        }
        return DateTime.Now;
    }
}
