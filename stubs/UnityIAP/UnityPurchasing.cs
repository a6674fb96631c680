// Stand-in for Unity IAP (UnityEngine.Purchasing, .Extension): an offline store that initializes at once with the
// configured products and answers unpaid: every purchase fails as PaymentDeclined, and a restore finds nothing,
// unless a test calls UnityPurchasing.SetTestPurchasesSucceed(true).
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule
    {
    }
}

namespace UnityEngine.Purchasing
{
    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }

    public interface IAppleExtensions
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> Products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule module) => new ConfigurationBuilder();

        /// <summary>
        /// The product type is dropped here; Unity IAP keeps it on the definition.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            Products.Add(new ProductDefinition(id));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        private static bool _testPurchasesSucceed;

        public static void SetTestPurchasesSucceed(bool succeed) => _testPurchasesSucceed = succeed;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new OfflineStore(listener);
            foreach (var definition in builder.Products) store.products.Add(new Product(definition));
            // Called synchronously before Initialize returns; Unity IAP answers later, after the
            // store replies.
            listener.OnInitialized(store, store);
        }

        private class OfflineStore : IStoreController, IExtensionProvider, IAppleExtensions
        {
            private readonly IStoreListener _listener;

            public OfflineStore(IStoreListener listener)
            {
                _listener = listener;
            }

            public ProductCollection products { get; } = new ProductCollection();

            public void InitiatePurchase(Product product)
            {
                if (!_testPurchasesSucceed)
                {
                    _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }

                product.transactionID = Guid.NewGuid().ToString("N");
                // The returned result is ignored here; in Unity IAP, Pending keeps the transaction
                // open until it is confirmed.
                _listener.ProcessPurchase(new PurchaseEventArgs(product));
            }

            public T GetExtension<T>() => this is T extension ? extension : default;

            public void RestoreTransactions(Action<bool> callback) => callback?.Invoke(true);
        }
    }
}
