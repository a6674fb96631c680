/*
 * Loads shop skin entries from a JSON text asset and answers lookups over them, and also loads
 * hand materials by skin name. LoadData must run before any lookup, because the list stays null
 * until then.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using LitJson;
using ShooterEngine.General.SkinsDataProvider.Data;
using ShooterEngine.General.SkinsDataProvider.Interfaces;
using UnityEngine;

namespace ShooterEngine.General.SkinsDataProvider.Controllers
{
	public class SkinsDataProvider : ISkinsDataProvider
	{
		private const string HandsMaterialsPath = "Materials/Hands/";

		private readonly IUnityResourceProvider _resourceProvider;

		private IList<ShopSkinData> _skinsData;

		public SkinsDataProvider(IUnityResourceProvider resourceProvider)
		{
			_resourceProvider = resourceProvider;
		}

		public void LoadData(string skinsJsonPath)
		{
			var json = _resourceProvider.LoadAsset<TextAsset>(skinsJsonPath);
			if (json == null)
			{
				// A missing asset throws instead of leaving an empty list.
				throw new Exception($"Error. Json: {skinsJsonPath} - not found in resources.");
			}

			_skinsData = JsonMapper.ToObject<List<ShopSkinData>>(json.text);
		}

		public ShopSkinData GetShopSkinDataByName(string name)
		{
			// Returns the first entry whose name matches exactly and case-sensitively, or null
			// when none matches.
			return _skinsData.FirstOrDefault(s => s.Name == name);
		}

		public ShopSkinData GetShopSkinDataBySKU(string sku)
		{
			return _skinsData.FirstOrDefault(s => s.SKU == sku);
		}

		public IEnumerable<ShopSkinData> GetShopSkinDatas()
		{
			return _skinsData;
		}

		public Material GetMaterilHands(string skinName)
		{
			// The path is the hands folder followed by the skin name, so the material must sit
			// directly under Materials/Hands.
			return _resourceProvider.LoadAsset<Material>(HandsMaterialsPath + skinName);
		}
	}
}
