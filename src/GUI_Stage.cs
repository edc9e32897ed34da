/*
 * One stage tile in the stage list. Load must come first, because SetStage uses the stored number
 * and controller to choose the background.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUI_Stage : MonoBehaviour
{
    public RectTransform rect;
    
    public Image img_Bg;
    public Image img_Icon;
    public Text txt_Stars;
    public Text txt_Number;
    public GameObject keylock;

    private int number;
    private GUI_StageControler controller;
    public MapProperty map;

    void Start()
    {

    }
    
    public void Load(int idx, GUI_StageControler controller)
    {
        number = idx;
        this.controller = controller;
        // Shown as two digits: 7 becomes "07".
        txt_Number.text = idx.ToString("D2");
    }

    public void SetStage(MapProperty map,int stars, bool isLock)
    {
        this.map = map;
        img_Bg.sprite = controller.GetSpriteBg(number);
        img_Icon.sprite = map.icon;
        txt_Stars.text = stars.ToString();

        keylock.SetActive(isLock);
    }

    /// <summary>
    /// Returns the map's star total, which for repeated maps is the sum of the upgrade prices.
    /// </summary>
    public int GetTotalStars()
    {
        return map.stars;
    }

    public void UnlockStage(Sprite bg, bool isLock = true)
    {
        img_Bg.sprite = bg;
        keylock.SetActive(isLock);
    }

    public void SetFirst()
    {
        // Each newly loaded tile moves to the top of its layout, so later stages are listed before
        // earlier ones.
        rect.SetAsFirstSibling();
    }

    public void BtnClick()
    {
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Click);
        // The controller ignores stages beyond the player's current one.
        controller.BtnClick_LoadStage(number);
    }

    public MapProperty GetMap()
    {
        return map;
    }

    public void SetStars(int value)
    {
        txt_Stars.text = value.ToString();
    }
}
