/*
 * Loads ammo definitions from a JSON text asset into a dictionary keyed by ammo key, and serves
 * lookups from it. LoadData must run before GetAmmoData or GetAllAmmoData, which throw until then.
 * Each LoadData call replaces the whole dictionary with the newly parsed file.
 */
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using LitJson;
using ShooterEngine.GameCore.Game.Common.Inventory.Ammo.Data;
using ShooterEngine.GameCore.Game.Common.Inventory.Ammo.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Inventory.Ammo.Controllers
{
    public class AmmoDataProvider : IAmmoDataProvider
    {
        private readonly IUnityResourceProvider _resourceProvider;
        private Dictionary<string, AmmoData> _ammoDatas;

        public AmmoDataProvider(IUnityResourceProvider resourceProvider)
        {
            _resourceProvider = resourceProvider;
        }

        public void LoadData(string ammoJsonPath)
        {
            var ammoJsonData = _resourceProvider.LoadAsset<TextAsset>(ammoJsonPath);

            if (ammoJsonData == null)
            {
                throw new Exception(string.Format("Error. Json: {0} - not found in resources.",
                    ammoJsonPath));
            }

            // An asset that exists but has no text is rejected with its own message before
            // parsing.
            if (string.IsNullOrEmpty(ammoJsonData.text))
            {
                throw new Exception("Error. Json file is empty.");
            }

            // Each top-level JSON property name becomes a key, and its object is mapped onto a new
            // AmmoData through the public setters.
            _ammoDatas = JsonMapper.ToObject<Dictionary<string, AmmoData>>(ammoJsonData.text);
        }

        public AmmoData GetAmmoData(string ammoKey)
        {
            if (_ammoDatas == null)
            {
                throw new Exception("Error. Data not loaded.");
            }

            if (!_ammoDatas.ContainsKey(ammoKey))
            {
                throw new Exception(string.Format("Error. Not found data for ammoKey: {0}",
                    ammoKey));
            }

            return _ammoDatas[ammoKey];
        }

        public IEnumerable<AmmoData> GetAllAmmoData()
        {
            if (_ammoDatas == null)
            {
                throw new Exception("Error. Data not loaded.");
            }

            return _ammoDatas.Values;
        }

        public string GetRandomAmmoKey()
        {
            // Sorting on a fresh random value per entry shuffles the pairs before the first is
            // taken; with no entries, the default pair gives a null key.
            return _ammoDatas.OrderBy(a => UnityEngine.Random.value).FirstOrDefault().Key;
        }
    }
}
