using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Offer popup of the remote sale event: the event's package on the event banner, bought through
/// BuyProduct (IAPUnity).
/// </summary>
public class GUI_OfferPackage : Popup
{
    [Header("Offer")]
    public Image img_Background;
    public BuyProduct buyProduct;
    public Text txt_Name;
    public Text txt_Price;
    public GUI_ItemProduct[] items;

    /// <summary>
    /// Items beyond the slots are not shown; leftover slots are hidden. A null background keeps
    /// the current one.
    /// </summary>
    public void ShowEvent(IAPType type, Sprite background)
    {
        SetBackground(background);
        buyProduct.SetProduct(type);
        txt_Name.text = buyProduct.GetProduct().tittle;

        ProductDetail[] listItems = buyProduct.GetItems();
        for (int i = 0; i < items.Length; i++)
        {
            if (i < listItems.Length)
            {
                items[i].SetProduct(listItems[i]);
            }
            else
            {
                items[i].gameObject.SetActive(false);
            }
        }
        txt_Price.text = buyProduct.GetPrice();

        TSingleton<GameManager>.Instance.SetState(GameState.Shop);
        ShowPopup();
    }

    /// <summary>
    /// Called when the banner download finishes, whether or not the popup is open.
    /// </summary>
    public void SetBackground(Sprite background)
    {
        if (null != background)
        {
            img_Background.sprite = background;
        }
    }

    public void Btn_Buy()
    {
        buyProduct.Buy(GrantPackage);
    }

    private void GrantPackage(PriceProduct bought)
    {
        TSingleton<GameManager>.Instance.AddProduct(bought);
        Btn_Exit();
        TSingleton<GUIManager>.Instance.successful.ShowSuccessful(bought.products);
    }

    public void Btn_Exit()
    {
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Popup);
        TSingleton<GameManager>.Instance.SetState(GameState.Map);
        HidePopup();
    }
}
