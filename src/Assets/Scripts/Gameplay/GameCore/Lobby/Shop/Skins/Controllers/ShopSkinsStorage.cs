/*
 * Keeps a list of owned skin names and a running progress count per skin in memory, and stores
 * both as JSON strings in PlayerPrefs. Load replaces the in-memory collections with stored data,
 * so calling it after changes discards anything not yet saved.
 */
using System.Collections.Generic;
using LitJson;
using ShooterEngine.GameCore.Lobby.Shop.Skins.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Lobby.Shop.Skins.Controllers
{
	public class ShopSkinsStorage : IShopSkinsStorage
	{
		private const string StoragePrefsKey = "skin.storage";
		private const string GetProgressStoragePrefsKey = "skin.getprogress";
		private IList<string> _skinsStorage;
		private IDictionary<string, int> _getProgressStorage;

		public ShopSkinsStorage()
		{
			_skinsStorage = new List<string>();
			_getProgressStorage = new Dictionary<string, int>();
		}

		/// <summary>
		/// Duplicates are ignored, so the list holds each name at most once.
		/// </summary>
		public void AddSkin(string skinName)
		{
			if (!_skinsStorage.Contains(skinName))
			{
				_skinsStorage.Add(skinName);
			}
		}

		/// <summary>
		/// Amounts add up: adding 2 and then 3 for one skin gives 5, and a negative amount lowers
		/// the total.
		/// </summary>
		public void AddGetProgress(string skinName, int amount)
		{
			if (_getProgressStorage.ContainsKey(skinName))
			{
				_getProgressStorage[skinName] += amount;
			}
			else
			{
				_getProgressStorage.Add(skinName, amount);
			}
		}

		public void RemoveGetProgress(string skinName)
		{
			if (_getProgressStorage.ContainsKey(skinName))
			{
				_getProgressStorage.Remove(skinName);
			}
		}

		/// <summary>
		/// Returns 0 for a skin with no recorded progress, including one cleared by
		/// RemoveGetProgress.
		/// </summary>
		public int GetGetProgress(string skinName)
		{
			return _getProgressStorage.ContainsKey(skinName) ? _getProgressStorage[skinName] : 0;
		}

		public bool SkinThereIs(string skinName)
		{
			return _skinsStorage.Contains(skinName);
		}

		public void Save()
		{
			PlayerPrefs.SetString(StoragePrefsKey, JsonMapper.ToJson(_skinsStorage));
			PlayerPrefs.SetString(GetProgressStoragePrefsKey, JsonMapper.ToJson(_getProgressStorage));
		}

		/// <summary>
		/// Each collection is replaced only when its key holds a non-empty string; otherwise the
		/// current in-memory data stays.
		/// </summary>
		public void Load()
		{
			string stringStorageJson = PlayerPrefs.GetString(StoragePrefsKey, string.Empty);
			if (!string.IsNullOrEmpty(stringStorageJson))
			{
				_skinsStorage = JsonMapper.ToObject<List<string>>(stringStorageJson);
			}

			string intStorageJson = PlayerPrefs.GetString(GetProgressStoragePrefsKey, string.Empty);
			if (!string.IsNullOrEmpty(intStorageJson))
			{
				_getProgressStorage = JsonMapper.ToObject<Dictionary<string, int>>(intStorageJson);
			}
		}
	}
}
