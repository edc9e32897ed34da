using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The store (Unity IAP), set up at Start with the product ids of IAPUnity. The answer to a purchase
/// started by BuyProductID goes to IAPUnity.BuySuccessful or BuyFail; a paid one is also reported to
/// GOWController.OnPurchased.
/// </summary>
public class UnityInAppsIntegration : MonoBehaviour, IStoreListener
{
    public static UnityInAppsIntegration THIS;

    private IStoreController storeController;
    private IExtensionProvider storeExtensions;

    /// <summary>
    /// Id of the purchase waiting for the store's answer; null when none.
    /// </summary>
    private string buyingId;

    void Awake()
    {
        THIS = this;
    }

    void Start()
    {
        InitializePurchasing();
    }

    /// <summary>
    /// Only the remove-ads package is kept for good (and so restorable); all other packages are
    /// consumed on purchase.
    /// </summary>
    void InitializePurchasing()
    {
        if (IsInitialized())
            return;

        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        InAppIDs[] products = TSingleton<IAPUnity>.Instance.GetIdProducts();
        for (int i = 0; i < products.Length; i++)
        {
            builder.AddProduct(products[i].id, products[i].type == IAPType.PK_RemoveAds ? ProductType.NonConsumable : ProductType.Consumable);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    bool IsInitialized()
    {
        return storeController != null && storeExtensions != null;
    }

    Product GetProduct(string id)
    {
        if (!IsInitialized())
            return null;
        return storeController.products.WithID(id);
    }

    public string GetLocalizedPriceById(string id)
    {
        Product product = GetProduct(id);
        return product == null ? string.Empty : product.metadata.localizedPriceString;
    }

    public string GetTitleById(string id)
    {
        Product product = GetProduct(id);
        return product == null ? string.Empty : product.metadata.localizedTitle;
    }

    public void BuyProductID(string id)
    {
        Product product = GetProduct(id);
        if (product == null || !product.availableToPurchase)
        {
            ToolDebug.Log("BuyProductID FAIL: " + (IsInitialized() ? "product not available " + id : "store not initialized"));
            TSingleton<IAPUnity>.Instance.BuyFail();
            // A store that failed to start is tried again for the next purchase.
            InitializePurchasing();
            return;
        }
        buyingId = id;
        storeController.InitiatePurchase(product);
    }

    /// <summary>
    /// The store hands restored purchases to ProcessPurchase.
    /// </summary>
    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            ToolDebug.Log("RestorePurchases FAIL: store not initialized");
            InitializePurchasing();
            return;
        }
        storeExtensions.GetExtension<IAppleExtensions>().RestoreTransactions(result =>
        {
            ToolDebug.Log("RestorePurchases: " + result);
        });
    }

    #region IStoreListener
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeController = controller;
        storeExtensions = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        ToolDebug.Log("Store initialize failed: " + error);
    }

    /// <summary>
    /// A product that was not being bought is a restored one: only the remove-ads package means
    /// anything then.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        string id = e.purchasedProduct.definition.id;
        if (id.Equals(buyingId))
        {
            buyingId = null;
            TSingleton<IAPUnity>.Instance.BuySuccessful();
            TSingleton<GOWController>.Instance.OnPurchased(e);
        }
        else if (id.Equals(TSingleton<IAPUnity>.Instance.GetIdByType(IAPType.PK_RemoveAds)))
        {
            TSingleton<AdsManager>.Instance.Remove();
        }
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        ToolDebug.Log("Purchase failed: " + product.definition.id + " " + failureReason);
        if (product.definition.id.Equals(buyingId))
        {
            buyingId = null;
            TSingleton<IAPUnity>.Instance.BuyFail();
        }
    }
    #endregion
}
