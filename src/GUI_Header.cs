using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The play screen's header: the level's targets with their remaining amounts, the moves left, the
/// score with the stars it has reached, and the booster bar.
/// </summary>
public class GUI_Header : MonoBehaviour {
    public GUI_Boosters boosters;
    public Text txt_Score;
    public Text txt_Limit;
    public GameObject[] stars;
    public GameObject[] targets;
    public Image[] img_Targets;
    public Text[] txt_Targets;
    public GameObject[] img_Dones;

    private Level level;


    /// <summary>
    /// Fills the header for a level that has just been loaded.
    /// </summary>
    public void Load(Level level) {
        this.level = level;
        for (int i = 0; i < targets.Length; i++) {
            bool isTarget = i < level.targets.Length && level.targets[i].type != TargetType.None;
            targets[i].SetActive(isTarget);
            if (isTarget) {
                TargetMaker target = level.targets[i];
                img_Targets[i].sprite = DataManager.Instance.GetSpriteTarget(target.type, target.color);
                UpdateTarget(i, target.amount);
            }
        }
        SetScore(0);
        SetLimnit(level.limit);
        boosters.Reset();
        boosters.UpdateNumber();
    }

    /// <summary>
    /// Stars light up as the score passes the level's star1, star2 and star3.
    /// </summary>
    public void SetScore(int score) {
        txt_Score.text = score.ToString();
        int[] scoreStars = { level.star1, level.star2, level.star3 };
        for (int i = 0; i < stars.Length && i < scoreStars.Length; i++) {
            stars[i].SetActive(score >= scoreStars[i]);
        }
    }

    public void SetLimnit(int value) {
        txt_Limit.text = Mathf.Max(0, value).ToString();
    }

    /// <summary>
    /// A target at zero shows its done mark instead of the number.
    /// </summary>
    public void UpdateTarget(int order, int value) {
        bool isDone = value <= 0;
        txt_Targets[order].text = Mathf.Max(0, value).ToString();
        txt_Targets[order].gameObject.SetActive(!isDone);
        img_Dones[order].SetActive(isDone);
    }

    /// <summary>
    /// Shows every target at its current amount, without waiting for items still flying.
    /// </summary>
    public void UpdateAllTarget() {
        for (int i = 0; i < targets.Length && i < level.targets.Length; i++) {
            if (level.targets[i].type != TargetType.None) {
                UpdateTarget(i, level.targets[i].amount);
            }
        }
    }

    /// <summary>
    /// World position of a target slot, where collected items fly to.
    /// </summary>
    public Vector3 GetPositionTarget(int order) {
        Vector3 position = targets[order].transform.position;
        position.z = 0;
        return position;
    }

    public Sprite GetSpriteTarget(int order) {
        return img_Targets[order].sprite;
    }

    /// <summary>
    /// World position of the moves counter, where the bonus for moves left starts.
    /// </summary>
    public Vector3 GetPositionLimit() {
        Vector3 position = txt_Limit.transform.position;
        position.z = 0;
        return position;
    }
}
