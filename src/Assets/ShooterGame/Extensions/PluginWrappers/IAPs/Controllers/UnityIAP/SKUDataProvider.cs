/*
 * Reads a JSON text asset that lists purchasable products and keeps the list for later queries.
 * LoadData must run first; GetAllSKU throws until it has.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using Engine.PluginWrappers.IAPs.Data;
using Engine.PluginWrappers.IAPs.Interfaces;
using LitJson;
using UnityEngine;

namespace Engine.PluginWrappers.IAPs.Controllers
{
    public class SKUDataProvider : ISKUDataProvider
    {
        private readonly IUnityResourceProvider _resourceProvider;
        private IList<ShopPurchaseData> _purchaseData;

        public SKUDataProvider(IUnityResourceProvider resourceProvider)
        {
            _resourceProvider = resourceProvider;
        }

        public void LoadData(string purchaseJsonPath)
        {
            var json = _resourceProvider.LoadAsset<TextAsset>(purchaseJsonPath);
            if (json == null) throw new Exception(string.Format("Error. Json: {0} - not found in resources.", purchaseJsonPath));
            if (string.IsNullOrEmpty(json.text)) throw new Exception("Error. Json file is empty.");
            // The JSON is an object whose values map to ShopPurchaseData, and its keys are
            // discarded. For example, {"a":{"SKU":"x"}} yields one item with SKU "x".
            _purchaseData = JsonMapper.ToObject<Dictionary<string, ShopPurchaseData>>(json.text).Values.ToList();
        }
        
        public IEnumerable<ShopPurchaseData> GetAllSKU()
        {
            if (_purchaseData == null) throw new Exception("Error. Data not loaded.");
            // Returns the stored list itself, so every call returns the same list object.
            return _purchaseData;
        }
    }
}
