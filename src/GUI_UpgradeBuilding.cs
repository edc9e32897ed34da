/*
 * Popup that asks to spend stars on a building upgrade at the price given to Show. Build tries to
 * pay; on success it returns to the Map state, upgrades and refreshes the header, and on failure
 * it opens the not-enough-stars popup. This popup closes in both cases.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUI_UpgradeBuilding : Popup
{
    public Text txt_Number;

    private int price;
    void Start()
    {

    }

    public void Show(int number)
    {
        TSingleton<GameManager>.Instance.SetState(GameState.Building);
        price = number;
        txt_Number.text = price.ToString();
        ShowPopup();
    }

    public void BtnClick_Build()
    {
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Click);
        // AddStars with a negative amount takes the payment and reports whether it went through.
        if (TSingleton<GameManager>.Instance.AddStars(-price))
        {
            TSingleton<GameManager>.Instance.SetState(GameState.Map);
            TSingleton<MapBuilderController>.Instance.DoUpgrade();
            TSingleton<GUIManager>.Instance.mapScene.header.Load();
        }
        else
        {
            // The state is not reset here; the not-enough-stars popup sets it to Building itself.
            TSingleton<GUIManager>.Instance.mapScene.ShowNotEnoughStar();
        }
        HidePopup();
    }

    public void BtnClick_Exit()
    {
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Click);
        TSingleton<GameManager>.Instance.SetState(GameState.Map);
        HidePopup();
    }
}
