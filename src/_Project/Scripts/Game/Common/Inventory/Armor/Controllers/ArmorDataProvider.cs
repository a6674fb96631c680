/*
 * Loads armor definitions from a JSON text asset into a dictionary keyed by armor key, then
 * answers lookups from it. LoadData must run first: GetArmorData and GetAllArmorsData both throw
 * while the dictionary is still null.
 */
using System;
using System.Collections.Generic;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using LitJson;
using ShooterEngine.GameCore.Game.Common.Inventory.Armor.Data;
using ShooterEngine.GameCore.Game.Common.Inventory.Armor.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Inventory.Armor.Controllers
{
   public class ArmorDataProvider : IArmorDataProvider
   {
      private readonly IUnityResourceProvider _resourceProvider;
      /// <summary>
      /// Stays null until LoadData succeeds; a second LoadData call replaces the whole dictionary.
      /// </summary>
      private IDictionary<string, ArmorData> _armorsData;

      public ArmorDataProvider(IUnityResourceProvider resourceProvider)
      {
         _resourceProvider = resourceProvider;
      }

      public void LoadData(string armorJsonPath)
      {   
         var json = _resourceProvider.LoadAsset<TextAsset>(armorJsonPath);
         if (json == null)
            throw new Exception($"Error. Json: {armorJsonPath} - not found in resources.");
         if (string.IsNullOrEmpty(json.text))
            throw new Exception("Error. Json file is empty.");
         // The JSON root must be an object whose property names become the armor keys and whose
         // values map onto ArmorData properties.
         _armorsData = JsonMapper.ToObject<Dictionary<string, ArmorData>>(json.text);
      }

      public ArmorData GetArmorData(string armorKey)
      {
         if (_armorsData == null)
            throw new Exception("Error. Data not loaded.");
         // An unknown key throws rather than returning null.
         if (!_armorsData.ContainsKey(armorKey))
            throw new Exception($"Error. Not found data for armorKey: {armorKey}");
         return _armorsData[armorKey];
      }
      
      public IEnumerable<ArmorData> GetAllArmorsData()
      {
         if (_armorsData == null)
            throw new Exception("Error. Data not loaded.");

         return _armorsData.Values;
      }
   }
}
