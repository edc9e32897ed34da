/*
 * Show saves the level's score and stars through GameManager, hides the star icons and the friends
 * panel, opens the popup, then reveals the stars one by one in a coroutine and requests the
 * friends' scores. ShowFriends fills the panel from a list it is given, so the panel stays hidden
 * until that list arrives. LoginSuccessful hides the login button and repeats the request. The
 * level and score are kept for that request and for sharing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// The win popup. Showing it records the result; logged in to Facebook it also lists the friends'
/// scores on the level.
/// </summary>
public class GUI_LevelWin : Popup {
    [Header("Win")]
    public Text txt_Level;
    public Text txt_Score;
    public GameObject[] stars;
    public GameObject btn_Login;
    public GameObject panelFriends;
    public GameObject[] friends;
    public Text[] txt_FriendNames;
    public Text[] txt_FriendScores;
    public float timeStar = 0.3f;

    /// <summary>
    /// Star sounds go by the star's index, clamped to the last entry, so a fourth star slot would
    /// replay the third sound.
    /// </summary>
    private static readonly SoundType[] soundStars = { SoundType.UI_Star1, SoundType.UI_Star2, SoundType.UI_Star3 };
    private int level;
    private int score;


    public void Show(int level, int score, int stars) {
        this.level = level;
        this.score = score;
        GameManager.Instance.SetScoreLevel(level, score, stars);

        txt_Level.text = "Level " + level;
        txt_Score.text = score.ToString();
        // All stars start hidden so ShowStars can reveal them in order after the popup opens.
        for (int i = 0; i < this.stars.Length; i++) {
            this.stars[i].SetActive(false);
        }
        panelFriends.SetActive(false);
        btn_Login.SetActive(!GameManager.Instance.loginFB);
        ShowPopup();
        StartCoroutine(ShowStars(stars));
        RequestFriends();
    }

    IEnumerator ShowStars(int number) {
        // Each star waits timeStar before it shows, so with the default 0.3 three stars appear at
        // 0.3, 0.6 and 0.9 seconds; a count above the slots stops at stars.Length.
        for (int i = 0; i < number && i < stars.Length; i++) {
            yield return new WaitForSeconds(timeStar);
            stars[i].SetActive(true);
            SoundManager.Instance.PlaySFX_EF(soundStars[Mathf.Min(i, soundStars.Length - 1)]);
        }
    }

    /// <summary>
    /// The friends' scores are asked only with a Facebook login and a clan user id.
    /// </summary>
    private void RequestFriends() {
        if (GameManager.Instance.loginFB && !string.IsNullOrEmpty(GameManager.Instance.user_id)) {
            TSingleton<GUI_ClanManager>.Instance.Request_FriendsByLevel(level);
        }
    }

    public void LoginSuccessful() {
        btn_Login.SetActive(false);
        RequestFriends();
    }

    /// <summary>
    /// Highest scores first, as many as there are slots.
    /// </summary>
    public void ShowFriends(FriendByLevel[] list) {
        // Sorting a clone leaves the caller's array in its order. Comparing b with a sorts
        // descending, e.g. scores 50, 120, 80 show as 120, 80, 50.
        FriendByLevel[] sorted = (FriendByLevel[])list.Clone();
        System.Array.Sort(sorted, (a, b) => b.score.CompareTo(a.score));
        for (int i = 0; i < friends.Length; i++) {
            if (i < sorted.Length) {
                // A friend with no team_user still shows a score, with an empty name.
                txt_FriendNames[i].text = null != sorted[i].team_user ? sorted[i].team_user.fullname : string.Empty;
                txt_FriendScores[i].text = sorted[i].score.ToString();
                friends[i].SetActive(true);
            } else {
                friends[i].SetActive(false);
            }
        }
        // An empty list leaves the panel hidden.
        panelFriends.SetActive(sorted.Length > 0);
    }

    /// <summary>
    /// Back to the map, then the setup of the next level.
    /// </summary>
    public void Btn_Next() {
        SoundManager.Instance.PlaySFX_EF(SoundType.UI_Click);
        HidePopup();
        GUIManager.Instance.ShowMap();
        GUIManager.Instance.ShowNextLevel();
    }

    public void Btn_Home() {
        SoundManager.Instance.PlaySFX_EF(SoundType.UI_Click);
        HidePopup();
        GUIManager.Instance.ShowMap();
    }

    public void Btn_Share() {
        SoundManager.Instance.PlaySFX_EF(SoundType.UI_Click);
        // Shares the level and score saved by the last Show.
        FacebookManager.Instance.DoShare(level.ToString(), score.ToString());
    }

    public void Btn_Login() {
        SoundManager.Instance.PlaySFX_EF(SoundType.UI_Click);
        FacebookManager.Instance.DoLogginFB();
    }
}
