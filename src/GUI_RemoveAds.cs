/*
 * Show must run before Btn_Buy: it sets the package and its price text, Btn_Buy hands that same
 * package to IAPUnity, and the success callback logs the purchase, grants the package and returns
 * to the map.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Offer to remove the ads for good by buying the PK_RemoveAds package; GameManager.AddProduct
/// removes the ads when a package of that type is granted.
/// </summary>
public class GUI_RemoveAds : Popup
{
    [Header("Remove Ads")]
    public Text txt_Price;
    public IAPType typeIAP = IAPType.PK_RemoveAds;
    /// <summary>
    /// Kept from Show so the purchase and its callback both act on the package whose price was
    /// shown.
    /// </summary>
    private PriceProduct package;

    public void Show()
    {
        TSingleton<GameManager>.Instance.SetState(GameState.Shop);
        package = TSingleton<DataManager>.Instance.GetPackage(typeIAP);
        string localizedPrice = TSingleton<IAPUnity>.Instance.GetLocalizedPrice(package.type);
        // When IAPUnity returns an empty price, the text falls back to a dollar sign before the
        // package's cost.
        txt_Price.text = string.Empty.Equals(localizedPrice) ? "$" + package.cost : localizedPrice;
        ShowPopup();
    }

    public void Btn_Buy()
    {
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Click);
        TSingleton<IAPUnity>.Instance.BuyProduct(package, BuySuccessful);
    }

    private void BuySuccessful()
    {
        // The event carries the open level at the time of purchase.
        TSingleton<AnalyticController>.Instance.LogEvent_Buy(package.type,
                                               TSingleton<GameManager>.Instance.player.openLevel.ToString(),
                                               "RemoveAds");
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Completed);
        TSingleton<GameManager>.Instance.AddProduct(package);
        TSingleton<GameManager>.Instance.SetState(GameState.Map);
        HidePopup();
    }

    public void Btn_Exit()
    {
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Popup);
        TSingleton<GameManager>.Instance.SetState(GameState.Map);
        HidePopup();
    }
}
