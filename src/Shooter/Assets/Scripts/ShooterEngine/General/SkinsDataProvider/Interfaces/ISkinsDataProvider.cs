/*
 * Loads shop skin data from a JSON path, then looks skins up by name or SKU, enumerates them, and
 * returns a hands Material for a skin name.
 */
using System.Collections.Generic;
using ShooterEngine.General.SkinsDataProvider.Data;
using UnityEngine;

namespace ShooterEngine.General.SkinsDataProvider.Interfaces
{
	public interface ISkinsDataProvider
	{
		void LoadData(string skinsJsonPath);
		ShopSkinData GetShopSkinDataByName(string name);
		ShopSkinData GetShopSkinDataBySKU(string sku);
		IEnumerable<ShopSkinData> GetShopSkinDatas();
		Material GetMaterilHands(string skinName);
	}
}
