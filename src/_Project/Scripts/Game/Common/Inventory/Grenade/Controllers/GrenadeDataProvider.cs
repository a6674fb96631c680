/*
 * Loads grenade definitions from a JSON text asset through the resource provider and serves them
 * by key. LoadData must run first: it throws if the asset is missing or its text is empty, then
 * LitJson maps the top-level object into a dictionary keyed by grenade key. Lookups throw when
 * nothing is loaded or when the key is absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using LitJson;
using ShooterEngine.GameCore.Game.Common.Inventory.Grenade.Data;
using ShooterEngine.GameCore.Game.Common.Inventory.Grenade.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Inventory.Grenade.Controllers
{
   public class GrenadeDataProvider : IGrenadeDataProvider
   {
      private readonly IUnityResourceProvider _resourceProvider;
      private Dictionary<string, GrenadeData> _grenadeDatas;

      public GrenadeDataProvider(IUnityResourceProvider resourceProvider)
      {
         _resourceProvider = resourceProvider;
      }
      
      /// <summary>
      /// Each call replaces the whole dictionary.
      /// </summary>
      public void LoadData(string grenadeJsonPath)
      {
         var json = _resourceProvider.LoadAsset<TextAsset>(grenadeJsonPath);
         if (json == null)
            throw new Exception($"Error. Json: {grenadeJsonPath} - not found in resources.");
         if (string.IsNullOrEmpty(json.text))
            throw new Exception("Error. Json file is empty.");
         _grenadeDatas = JsonMapper.ToObject<Dictionary<string, GrenadeData>>(json.text);
      }

      public GrenadeData GetGrenadeData(string grenadeKey)
      {
         if (_grenadeDatas == null)
            throw new Exception("Error. Data not loaded.");
         if (!_grenadeDatas.ContainsKey(grenadeKey))
            throw new Exception($"Error. Not found data for ammoKey: {grenadeKey}");
         return _grenadeDatas[grenadeKey];
      }

      public IEnumerable<GrenadeData> GetAllGrenadeData()
      {
         if (_grenadeDatas == null)
            throw new Exception("Error. Data not loaded.");

         // This is the dictionary's live value collection, not a copy.
         return _grenadeDatas.Values;
      }

      public string GetRandomGrenadeKey()
      {
         // Ordering by random sort keys picks one key at random; with an empty dictionary
         // FirstOrDefault yields a default pair, whose Key is null.
         var randomTypeId = _grenadeDatas.OrderBy(a => UnityEngine.Random.value).FirstOrDefault().Key;
         return randomTypeId;
      }
   }
}
