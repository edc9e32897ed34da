using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A pack of one booster sold for coins in GUI_BuyBooster. A live Game of Whales offer on the
/// booster (GOWController.GetIdBooster id) puts the pack on sale: the price is scaled by the offer's
/// price factor and the amount by its bonus, and the popup's sale timer runs to the offer's end.
/// </summary>
public class GUI_ItemBooster : MonoBehaviour
{
    public GUI_BuyBooster manager;
    public Image img_Icon;
    public Text txt_Number;
    public Text txt_Price;
    public Text txt_OldPrice;
    public GameObject saleTag;

    public int number;
    public int price;
    public bool isSaling;

    private int salePrice;
    private int saleNumber;
    private BoosterType type;

    public void SetItem(Sprite icon, BoosterType type)
    {
        this.type = type;
        img_Icon.sprite = icon;

        bool wasSaling = isSaling;
        isSaling = false;
        TSingleton<GOWController>.Instance.CheckOffer(TSingleton<GOWController>.Instance.GetIdBooster(type), SaleOffer);
        if (!isSaling)
        {
            ShowNormal();
            // An offer that ended while the popup was closed lets the shared timer stop.
            if (wasSaling) manager.OnExpired();
        }
    }

    /// <summary>
    /// For example, price 100 with factor 0.7 sells for 70, and 10 boosters with bonus 1.5 give 15.
    /// Factors that change neither leave the pack off sale.
    /// </summary>
    private void SaleOffer(float bonus, float factor, DateTime timeFinish)
    {
        salePrice = (factor > 0 && factor < 1) ? BuyProduct.MathfToInt(price * factor) : price;
        saleNumber = bonus > 1 ? BuyProduct.MathfToInt(number * bonus) : number;
        if (salePrice >= price && saleNumber <= number)
        {
            return;
        }

        isSaling = true;
        txt_Number.text = "x" + saleNumber;
        txt_Price.text = salePrice.ToString();
        txt_OldPrice.text = price.ToString();
        txt_OldPrice.gameObject.SetActive(true);
        saleTag.SetActive(true);
        manager.OnSaleOff(timeFinish);
    }

    public void Expired()
    {
        isSaling = false;
        ShowNormal();
    }

    private void ShowNormal()
    {
        txt_Number.text = "x" + number;
        txt_Price.text = price.ToString();
        txt_OldPrice.gameObject.SetActive(false);
        saleTag.SetActive(false);
    }

    public void Btn_Buy()
    {
        if (isSaling)
        {
            manager.Buy(salePrice, saleNumber);
        }
        else
        {
            manager.Buy(price, number);
        }
    }
}
