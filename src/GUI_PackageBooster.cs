using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The store-priced pack in GUI_BuyBooster: the package typePackage, whose booster items are
/// granted as the booster the popup shows. A live Game of Whales offer on the package scales its
/// amounts like a shop pack.
/// </summary>
public class GUI_PackageBooster : MonoBehaviour
{
    public GUI_BuyBooster manager;
    public BuyProduct buyProduct;
    public IAPType typePackage;
    public Image img_Icon;
    public Text txt_Number;
    public Text txt_Price;
    public GameObject saleTag;

    private BoosterType type;

    public void SetItem(Sprite icon, BoosterType type)
    {
        this.type = type;
        img_Icon.sprite = icon;

        bool wasSaling = buyProduct.IsSale();
        buyProduct.SetProduct(typePackage);
        txt_Price.text = buyProduct.GetPrice();
        txt_Number.text = "x" + CountBoosters();
        saleTag.SetActive(false);

        TSingleton<GOWController>.Instance.CheckOffer(buyProduct.id, SaleOffer);
        // An offer that ended while the popup was closed lets the shared timer stop.
        if (wasSaling && !buyProduct.IsSale())
        {
            manager.OnExpired();
        }
    }

    private void SaleOffer(float bonus, float factor, DateTime timeFinish)
    {
        if (bonus <= 1)
        {
            return;
        }
        buyProduct.SetSaleOff(bonus);
        txt_Number.text = "x" + BuyProduct.MathfToInt(CountBoosters() * bonus);
        saleTag.SetActive(true);
        manager.OnSaleOff(timeFinish);
    }

    public void Expired()
    {
        buyProduct.SetExpired();
        txt_Number.text = "x" + CountBoosters();
        saleTag.SetActive(false);
    }

    private int CountBoosters()
    {
        int count = 0;
        ProductDetail[] items = buyProduct.GetItems();
        for (int i = 0; i < items.Length; i++)
        {
            if (GameManager.IsBooster(items[i].type))
            {
                count += items[i].value;
            }
        }
        return count;
    }

    public void Btn_Buy()
    {
        buyProduct.Buy(GrantPackage);
    }

    /// <summary>
    /// Booster items of the package become the shown booster; other items are granted as they are.
    /// </summary>
    private void GrantPackage(PriceProduct bought)
    {
        PriceProduct package = (PriceProduct)bought.Clone();
        package.products = (ProductDetail[])bought.products.Clone();
        for (int i = 0; i < package.products.Length; i++)
        {
            if (GameManager.IsBooster(package.products[i].type))
            {
                package.products[i].type = GetProductType(type);
            }
        }
        TSingleton<GameManager>.Instance.AddProduct(package);
        manager.UpdateBooster();
    }

    private static ProductIAPType GetProductType(BoosterType booster)
    {
        switch (booster)
        {
            case BoosterType.Column:
                return ProductIAPType.Column;
            case BoosterType.Row:
                return ProductIAPType.Row;
            case BoosterType.Color:
                return ProductIAPType.Color;
            default:
                return ProductIAPType.Bomb;
        }
    }
}
