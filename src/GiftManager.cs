/*
 * Shows gift icons on the level map and pays out gifts for levels already passed. GetGift places a
 * limited set of icon objects over gift levels in the visible range. BonusGift grants one passed
 * gift per call and records the last granted level in PlayerPrefs, so no gift is paid twice.
 */
using UnityEngine;

[System.Serializable]
public class GiftLevel
{
    public int level;
    public ProductDetail[] products;   
}
public class GiftManager : MonoBehaviour{
    public GiftLevel[] arrayGift;
    public GameObject[] iconGift;

    public MapMaker mapLevel;
    public Vector3 delta;

    public GUI_Successful successful;

    float levelOpenGift;
    void Awake()
    {
        levelOpenGift = PlayerPrefs.GetInt("LastGiftOpen", 0);
    }

    /// <summary>
    /// Shows gifts for not-yet-passed levels from start to end. levels[level - start] treats the
    /// map's first entry as level start, so with start 21 a gift at level 25 sits over levels[4].
    /// Gifts beyond the icon count are skipped, and unused icons are hidden.
    /// </summary>
    public void GetGift(int start,int end)
    {
        int openLevel = GameManager.Instance.player.openLevel;
        int count = 0;
        for (int i = 0; i < arrayGift.Length; i++)
        {
            int level = arrayGift[i].level;
            if (level >= start && level <= end && level >= openLevel)
            {
                iconGift[count].transform.position = mapLevel.levels[level - start].transform.position + delta;
                iconGift[count].SetActive(true);
                count++;
                if (count >= iconGift.Length)
                {
                    break;
                }
            }
        }

        for (int i = count; i < iconGift.Length; i++)
        {
            iconGift[i].SetActive(false);
        }
    }

    /// <summary>
    /// Grants the first gift in array order whose level is above the last granted one and below the
    /// open level, then returns true. Each call grants one gift and returns false once none is
    /// left.
    /// </summary>
    public bool BonusGift()
    {
        int openLevel = GameManager.Instance.player.openLevel;
        for (int i = 0; i < arrayGift.Length; i++)
        {
            int level = arrayGift[i].level;
            if (levelOpenGift < level && level < openLevel)
            {
                GameManager.Instance.AddProduct(arrayGift[i].products);
                PlayerPrefs.SetInt("LastGiftOpen", level);
                levelOpenGift = level;
                successful.ShowSuccessful(arrayGift[i].products);
                return true;
            }
        }
        return false;
    }
}
