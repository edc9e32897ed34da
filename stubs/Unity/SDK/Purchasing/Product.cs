// Stand-in for Unity IAP's product types (UnityEngine.Purchasing): products, their definitions and store metadata.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }

        public ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
            this.type = type;
        }

        public ProductDefinition(string id, ProductType type) : this(id, id, type) { }
    }

    /// <summary>
    /// Every metadata here has empty strings and a zero price, with no way to set them, unlike
    /// Unity IAP, where the store fills these values in from its product listing.
    /// </summary>
    public class ProductMetadata
    {
        public string localizedPriceString { get; } = "";
        public string localizedTitle { get; } = "";
        public string isoCurrencyCode { get; } = "";
        public decimal localizedPrice { get; }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; internal set; }
        public bool availableToPurchase { get; internal set; }
        public string transactionID { get; internal set; }
        public string receipt { get; internal set; }

        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
            availableToPurchase = true;
        }
    }

    public class ProductCollection
    {
        readonly List<Product> m_Products;

        internal ProductCollection(IEnumerable<Product> products) { m_Products = products.ToList(); }

        public Product WithID(string id) { return m_Products.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
    }
}
