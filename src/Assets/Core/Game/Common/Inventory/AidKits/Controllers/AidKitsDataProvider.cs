/*
 * Loads aid kit definitions from a JSON text asset into a dictionary keyed by kit key, and serves
 * them by key or all at once. LoadData must run first, or both getters throw; a missing asset,
 * empty text or unknown key also throws instead of returning null.
 */
using ShooterEngine.GameCore.Game.Common.Inventory.AidKits.Data;
using ShooterEngine.GameCore.Game.Common.Inventory.AidKits.Interfaces;
using LitJson;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Inventory.AidKits.Controllers
{
    public class AidKitsDataProvider : IAidKitsDataProvider
    {
        private readonly IUnityResourceProvider _resourceProvider;
        private IDictionary<string, AidKitData> _aidKitsData;

        public AidKitsDataProvider(IUnityResourceProvider resourceProvider)
        {
            _resourceProvider = resourceProvider;
        }

        public void LoadData(string aidKitsJsonPath)
        {
            var aidKitsJsonData = _resourceProvider.LoadAsset<TextAsset>(aidKitsJsonPath);

            if (aidKitsJsonData == null)
            {
                throw new Exception(string.Format("Error. Json: {0} - not found in resources.",
                    aidKitsJsonPath));
            }

            if (string.IsNullOrEmpty(aidKitsJsonData.text))
            {
                throw new Exception("Error. Json file is empty.");
            }

            // Expects one JSON object whose property names are kit keys and whose values map to
            // AidKitData; calling again replaces the whole dictionary.
            _aidKitsData = JsonMapper.ToObject<Dictionary<string, AidKitData>>(aidKitsJsonData.text);
        }

        public AidKitData GetAidKitData(string aidKitKey)
        {
            if (_aidKitsData == null)
            {
                throw new Exception("Error. Data not loaded.");
            }

            // Lookup uses the dictionary's default string comparer, so keys must match exactly,
            // including case.
            if (!_aidKitsData.ContainsKey(aidKitKey))
            {
                throw new Exception(string.Format("Error. Not found data for aidKitKey: {0}",
                    aidKitKey));
            }

            return _aidKitsData[aidKitKey];
        }

        public IEnumerable<AidKitData> GetAllAidKitsData()
        {
            if (_aidKitsData == null)
            {
                throw new Exception("Error. Data not loaded.");
            }

            // Returns the dictionary's live Values collection, not a copy.
            return _aidKitsData.Values;
        }
    }
}
