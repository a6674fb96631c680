/*
 * One shop skin as a record of settable properties: name, SKU, sort order, default flag, icon,
 * currency and price, and a Purchase action.
 */
using System;
using Engine.Extensions.CurrencyStorage.Interfaces;
using Engine.PluginWrappers.IAPs.Interfaces;
using ShooterEngine.General.Enums;
using UnityEngine;

namespace ShooterEngine.General.SkinsDataProvider.Data
{
	public class ShopSkinData : ICurrencyEntity<ECurrencyType>, IPurchasedItem
	{
		public string Name { get; set; }
		public string SKU { get; set; }
		public int SortId { get; set; }
		public bool IsDefault { get; set; }
		public Sprite Icon { get; set; }
		public ECurrencyType CurrencyType { get; set; }
		public int CurrencyValue { get; set; }
		public Action Purchase { get; set; }
	}
}
