/*
 * Loads shop in-app purchase entries from a JSON text asset into a dictionary keyed by entry name,
 * and serves them by name or all at once. LoadData must run first; both getters throw until it
 * has, and a later LoadData replaces the whole set.
 */
using System;
using System.Collections.Generic;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using LitJson;
using ShooterEngine.GameCore.Lobby.Shop.Bank.Data;
using ShooterEngine.GameCore.Lobby.Shop.Bank.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Lobby.Shop.Bank.Controllers
{
    public class ShopIAPsDataProvider : IShopIAPsDataProvider
    {
        private readonly IUnityResourceProvider _resourceProvider;

        private IDictionary<string, ShopIAPData> _iaps;

        public ShopIAPsDataProvider(IUnityResourceProvider resourceProvider)
        {
            _resourceProvider = resourceProvider;
        }

        public void LoadData(string iapsJsonPath)
        {
            var json = _resourceProvider.LoadAsset<TextAsset>(iapsJsonPath);

            if (json == null)
            {
                throw new Exception($"Error. Json: {iapsJsonPath} - not found in resources.");
            }

            // An asset that exists but holds no text is treated as an error rather than as an
            // empty catalogue.
            if (string.IsNullOrEmpty(json.text))
            {
                throw new Exception($"Error. Json file is empty.");
            }

            _iaps = JsonMapper.ToObject<Dictionary<string, ShopIAPData>>(json.text);
        }

        public ShopIAPData GetShopIAPData(string name)
        {
            if (_iaps == null)
            {
                throw new Exception("Error. Data not loaded.");
            }

            if (!_iaps.ContainsKey(name))
            {
                throw new Exception($"Error. Not found data for iap name: {name}");
            }

            return _iaps[name];
        }

        public IEnumerable<ShopIAPData> GetShopIAPDatas()
        {
            if (_iaps == null)
            {
                throw new Exception("Error. Data not loaded.");
            }

            // Dictionary gives no ordering guarantee, and the bank builds its offer views in this
            // enumeration order.
            return _iaps.Values;
        }
    }
}
