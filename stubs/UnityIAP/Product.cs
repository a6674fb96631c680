// Stand-in for Unity IAP's product types (UnityEngine.Purchasing): a product as the offline store knows it, by its
// id only; it has no price, since no store is reached.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id)
        {
            this.id = id;
        }

        public string id { get; }
    }

    public class ProductMetadata
    {
        /// <summary>
        /// Price fields stay empty and zero in this stub; in Unity IAP they carry the store's
        /// localized price.
        /// </summary>
        public string localizedPriceString { get; } = "";
        public string isoCurrencyCode { get; } = "";
        public decimal localizedPrice { get; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }

        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; } = new ProductMetadata();
        public string transactionID { get; internal set; }
        /// <summary>
        /// Always true here, unlike Unity IAP, where it reflects what the store reported for the
        /// product.
        /// </summary>
        public bool availableToPurchase => true;
    }

    public class ProductCollection
    {
        private readonly Dictionary<string, Product> _products = new Dictionary<string, Product>();

        internal void Add(Product product) => _products[product.definition.id] = product;

        public Product WithID(string id) => id != null && _products.TryGetValue(id, out var product) ? product : null;
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; }
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public enum InitializationFailureReason
    {
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }
}
