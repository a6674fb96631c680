/*
 * Wraps Unity IAP. Initialize registers the given SKUs and starts Unity Purchasing, which later
 * calls OnInitialized or OnInitializeFailed on this object. Until OnInitialized stores the store
 * controller and extensions, Purchase and GetPriceIsoAndValue report failure at once, while
 * GetPriceString queues requests and answers them after initialization. Purchase keeps one
 * callback per product id, and ProcessPurchase or OnPurchaseFailed resolves it. A successful
 * purchase also notifies the injected purchase controller and every registered item with a
 * matching SKU.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.PluginWrappers.IAPs.Data;
using Engine.PluginWrappers.IAPs.Interfaces;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;

namespace Engine.PluginWrappers.IAPs.UnityIAP
{
    /// <summary>
    /// Manages in-app purchasing for the Store.
    /// </summary>
    public class UnityIAPController : IIAPController, IStoreListener, IDisposable
    {
        private IStoreController _controller;                          // The Unity Purchasing system.
        private IExtensionProvider _extensions;                        // The store-specific Purchasing subsystems.
        

        /// <summary>
        /// Pending Purchase callbacks keyed by product id. An entry lives from InitiatePurchase
        /// until ProcessPurchase or OnPurchaseFailed handles that id.
        /// </summary>
        private readonly Dictionary<string, Action<bool>> _onPurchaseEvents;
        private readonly IPurchaseController _purchaseController;
        /// <summary>
        /// Items notified on every successful purchase of their SKU, whoever started the purchase.
        /// </summary>
        private readonly List<IPurchasedItem> _purchaseList;

        /// <summary>
        /// Price requests made before initialization, replayed in order by OnInitialized.
        /// </summary>
        private readonly List<KeyValuePair<string, Action<bool, string>>> _onInitPricedList;
        
        public UnityIAPController(IPurchaseController purchaseController)
        {
            _purchaseController = purchaseController;
            _purchaseList = new List<IPurchasedItem>();
            _onPurchaseEvents = new Dictionary<string, Action<bool>>();
            _onInitPricedList = new List<KeyValuePair<string, Action<bool, string>>>();
        }

        private bool IsInitialized
        {
            get { return _controller != null && _extensions != null; }
        }

        public bool IsRestoringPurchases
        {
            get { return false; }
        }

        public void Initialize(IEnumerable<ShopPurchaseData> sku)
        {
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            // EProductType is cast to Unity's ProductType by number, so the two enums must match
            // value for value.
            foreach (var item in sku) builder.AddProduct(item.SKU, (ProductType)item.ProductType);
            UnityPurchasing.Initialize(this, builder);
        }

        public void Restore(Action<bool> onRestored)
        {
            if (IsInitialized && IsRestoringPurchases) _extensions.GetExtension<IAppleExtensions>().RestoreTransactions(onRestored);
        }
        
        public void RegisterPurchase(IPurchasedItem purchasedItem)
        {
            // Contains prevents registering the same item twice, which would fire its Purchase
            // twice for one purchase.
            if(!_purchaseList.Contains(purchasedItem)) _purchaseList.Add(purchasedItem);
        }

        public void GetPriceString(string productID, Action<bool, string> onPriced)
        {
            if (IsInitialized)
            {
                var product = _controller.products.WithID(productID);
                // An unknown id gets false and a null price string.
                onPriced?.Invoke(product != null, product?.metadata.localizedPriceString);
            }
            else
            {
                // The request is queued rather than failed, and OnInitialized calls this method
                // again for it. OnInitializeFailed does not answer queued requests.
                _onInitPricedList.Add(new KeyValuePair<string, Action<bool, string>>(productID, onPriced));
            }
        }

        public void GetPriceIsoAndValue(string productID, Action<bool, string, decimal, string> onPriced)
        {
            if (IsInitialized)
            {
                var product = _controller.products.WithID(productID);
                // A missing product gives false, a null ISO code, price 0 and a null transaction
                // id.
                onPriced?.Invoke(product != null, product?.metadata.isoCurrencyCode, product != null ? product.metadata.localizedPrice : 0, product?.transactionID);
            }
            else
            {
                // Unlike GetPriceString, this answers false at once instead of waiting for
                // initialization.
                onPriced?.Invoke(false, null, 0, null);
            }
        }

        public void Purchase(string productID, Action<bool> onPurchased)
        {
            if (IsInitialized)
            {
                var product = _controller.products.WithID(productID);
                // Unknown or unavailable products fail synchronously without contacting the store.
                if (product != null && product.availableToPurchase)
                {
                    // The callback is stored before InitiatePurchase, so a store response that
                    // arrives during that call still finds it.
                    PurchaseEventAdd(productID, onPurchased);
                    _controller.InitiatePurchase(product);
                }
                else
                {
                    onPurchased?.Invoke(false);
                }
            }
            else
            {
                onPurchased?.Invoke(false);
            }
        }
        
        //  
        // --- IStoreListener
        //
        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            _controller = controller;
            _extensions = extensions;
            if (_onInitPricedList.Count > 0)
            {
                foreach (var item in _onInitPricedList)
                {
                    // GetPriceString now takes its initialized branch, so each queued callback
                    // gets the product's localized price.
                    GetPriceString(item.Key, item.Value);
                }
            }
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            UnityEngine.Debug.Log(string.Format("UnityIAP.OnInitializeFailed: {0}", error));
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs purchaseEventArgs)
        {
            var product = purchaseEventArgs.purchasedProduct;
            var id = product.definition.id;
            _purchaseController.Purchase(id);
            // When no callback is pending for this id, this step does nothing; the purchase
            // controller and the registered items are still notified.
            PurchaseEventInvoke(id, true);
            PurchaseFromRegisterInvoke(id);
            // Complete tells Unity IAP that the purchase has been handled, so the store does not
            // deliver it again as pending.
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason purchaseFailureReason)
        {
            PurchaseEventInvoke(product.definition.id, false);
        }
        
        private void PurchaseEventAdd(string productID, Action<bool> onPurchased)
        {
            // Dictionary.Add throws ArgumentException when the id already has a pending callback.
            // A second Purchase of the same product while the first is pending therefore throws
            // and starts no new purchase.
            _onPurchaseEvents.Add(productID, onPurchased);
        }
        
        private void PurchaseEventInvoke(string productID, bool result)
        {
            if (_onPurchaseEvents.ContainsKey(productID))
            {
                _onPurchaseEvents[productID]?.Invoke(result);
                // The entry is removed after the call, so each callback fires at most once.
                _onPurchaseEvents.Remove(productID);
            }
        }
        
        private void PurchaseFromRegisterInvoke(string productID)
        {
            // Every registered item whose SKU equals the id is invoked, in registration order.
            foreach (var item in _purchaseList.Where(x=>x.SKU == productID)) item.Purchase?.Invoke();
        }

        public void Dispose()
        {
            _onPurchaseEvents.Clear();
            _purchaseList.Clear();
            _onInitPricedList.Clear();
        }
    }
}
