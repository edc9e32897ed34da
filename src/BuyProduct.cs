using System;
using UnityEngine;

/// <summary>
/// One store package on a shop card: its price, items and sale state, and the purchase through
/// IAPUnity. While a sale runs, the purchase is a copy of the package with every amount scaled by
/// the bonus; GetItems and GetProduct keep returning the base package.
/// </summary>
public class BuyProduct : MonoBehaviour
{
    public string id;
    /// <summary>
    /// Optional picture of the card; without it GetIcon falls back to the first item's sprite.
    /// </summary>
    public Sprite icon;

    private PriceProduct product;
    private PriceProduct sale_product;
    private bool isSaling;

    public void SetProduct(IAPType type)
    {
        id = TSingleton<IAPUnity>.Instance.GetIdByType(type);
        product = TSingleton<DataManager>.Instance.GetPackage(type);
        SetExpired();
    }

    public PriceProduct GetProduct()
    {
        return product;
    }

    public ProductDetail[] GetItems()
    {
        return product.products;
    }

    /// <summary>
    /// The store's localized price, or "$" plus the configured cost when the store gives none.
    /// </summary>
    public string GetPrice()
    {
        string localizedPrice = TSingleton<IAPUnity>.Instance.GetLocalizedPrice(product.type);
        return string.Empty.Equals(localizedPrice) ? "$" + product.cost : localizedPrice;
    }

    public Sprite GetIcon()
    {
        if (null != icon)
        {
            return icon;
        }
        if (product.products.Length > 0)
        {
            return TSingleton<DataManager>.Instance.GetSpriteItemIAP(product.products[0].type);
        }
        return null;
    }

    /// <summary>
    /// Rounded rather than truncated, so 1.3 * 100 - 100 gives 30 and not 29.
    /// </summary>
    public static int MathfToInt(float value)
    {
        return Mathf.RoundToInt(value);
    }

    /// <summary>
    /// A bonus of 1 or less is no sale. For example, bonus 1.5 sells 150 coins instead of 100.
    /// </summary>
    public void SetSaleOff(float bonus)
    {
        if (bonus <= 1)
        {
            return;
        }
        sale_product = (PriceProduct)product.Clone();
        sale_product.products = (ProductDetail[])product.products.Clone();
        for (int i = 0; i < sale_product.products.Length; i++)
        {
            sale_product.products[i].value = MathfToInt(product.products[i].value * bonus);
        }
        isSaling = true;
    }

    public void SetExpired()
    {
        isSaling = false;
        sale_product = null;
    }

    public bool IsSale()
    {
        return isSaling;
    }

    public void Btn_Buy()
    {
        Buy(null);
    }

    /// <summary>
    /// OnGrant, when given, grants the bought package instead of GameManager.AddProduct.
    /// </summary>
    public void Buy(Action<PriceProduct> OnGrant)
    {
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Click);
        PriceProduct bought = isSaling ? sale_product : product;
        TSingleton<IAPUnity>.Instance.BuyProduct(bought, () => BuySuccessful(bought, OnGrant));
    }

    /// <summary>
    /// Analytics and GOWController get the base package, even when the sale copy was bought.
    /// </summary>
    private void BuySuccessful(PriceProduct bought, Action<PriceProduct> OnGrant)
    {
        TSingleton<AnalyticController>.Instance.LogEvent_Buy(product.type,
                                               TSingleton<GameManager>.Instance.player.openLevel.ToString(),
                                               product.type.ToString());
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_AddCoin);
        if (OnGrant != null)
        {
            OnGrant(bought);
        }
        else
        {
            TSingleton<GameManager>.Instance.AddProduct(bought);
        }
        TSingleton<GOWController>.Instance.Acquire(product);
        TSingleton<GUIManager>.Instance.shop.UpdateCoin();
    }
}
