// Stand-in for Unity IAP's store (UnityEngine.Purchasing): a local store that answers unpaid.
// Initialize calls OnInitialized at once with the configured products; their metadata holds an empty price string.
// Every purchase fails with PaymentDeclined, unless a test has called StandardPurchasingModule.SucceedNextPurchase(),
// which arms exactly one success: that purchase then reaches ProcessPurchase with a fresh transaction id.
// RestoreTransactions finds nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    /// <summary>
    /// This listener has no OnInitializeFailed, unlike Unity IAP's IStoreListener, which declares
    /// it next to OnInitialized.
    /// </summary>
    public interface IStoreListener
    {
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    /// <summary>
    /// This controller has no ConfirmPendingPurchase, unlike Unity IAP's, so a product whose
    /// ProcessPurchase answered Pending stays in the local store's pending set, and each later
    /// purchase of it fails with ExistingPurchasePending.
    /// </summary>
    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension
    {
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule s_Instance = new StandardPurchasingModule();
        internal static bool s_SucceedNext;

        public static StandardPurchasingModule Instance() { return s_Instance; }

        // The test's own switch: the next purchase (one only) succeeds instead of failing.
        public static void SucceedNextPurchase() { s_SucceedNext = true; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> m_Products = new List<ProductDefinition>();

        ConfigurationBuilder() { }

        /// <summary>
        /// The modules passed in are ignored in this stub, whereas Unity IAP uses them to choose
        /// the stores it talks to.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            m_Products.RemoveAll(p => p.id == id);
            m_Products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var products = new List<Product>();
            foreach (ProductDefinition d in builder.m_Products) products.Add(new Product(d, new ProductMetadata()));
            var store = new LocalStore(listener, new ProductCollection(products));
            listener.OnInitialized(store, store);
        }

        sealed class LocalStore : IStoreController, IExtensionProvider, IAppleExtensions
        {
            readonly IStoreListener m_Listener;
            readonly HashSet<Product> m_Pending = new HashSet<Product>();

            public LocalStore(IStoreListener listener, ProductCollection products)
            {
                m_Listener = listener;
                this.products = products;
            }

            public ProductCollection products { get; private set; }

            public void InitiatePurchase(Product product)
            {
                if (product == null || products.WithID(product.definition.id) != product)
                {
                    m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                    return;
                }
                if (m_Pending.Contains(product))
                {
                    m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.ExistingPurchasePending);
                    return;
                }
                if (!StandardPurchasingModule.s_SucceedNext)
                {
                    m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                StandardPurchasingModule.s_SucceedNext = false;
                product.transactionID = Guid.NewGuid().ToString("N");
                product.receipt = "{\"Store\":\"LocalStore\",\"TransactionID\":\"" + product.transactionID + "\",\"Payload\":\"\"}";
                if (m_Listener.ProcessPurchase(new PurchaseEventArgs(product)) == PurchaseProcessingResult.Pending) m_Pending.Add(product);
            }

            public T GetExtension<T>() where T : IStoreExtension { return this is T extension ? extension : default(T); }

            public void RestoreTransactions(Action<bool> callback) { if (callback != null) callback(true); }
        }
    }
}
