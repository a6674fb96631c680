/*
 * Loads map descriptions from a JSON text asset and serves them by map type. LoadData must run
 * first because it fills the dictionary that the lookup methods read. GetAllMapsKeys and
 * GetMapInfo throw if LoadData has not run.
 */
#region namespaces

using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using ShooterEngine.GameCore.Lobby.MapInfoDataProvider.Data;
using ShooterEngine.GameCore.Lobby.MapInfoDataProvider.Interfaces;
using ShooterEngine.General.Enums;
using UnityEngine;
using LitJson;

#endregion

namespace ShooterEngine.GameCore.Lobby.MapInfoDataProvider.Controllers
{
	public class MapInfoDataProvider : IMapInfoDataProvider
	{
		#region Private fields

		private readonly IUnityResourceProvider _resourceProvider;

		private IDictionary<EMapType, MapInfoData> _mapInfoDataStorage;

		#endregion

		#region Class lifecycles

		public MapInfoDataProvider(IUnityResourceProvider resourceProvider)
		{
			_resourceProvider = resourceProvider;
		}

		#endregion

		public void LoadData(string mapInfoAssetPath)
		{
			// A missing asset is reported with the requested path in the exception message.
			var mapInfoDataAsset = _resourceProvider.LoadAsset<TextAsset>(mapInfoAssetPath);
			if(mapInfoDataAsset == null)
			{
				throw new Exception($"Error. MapInfoData in assetPath: {mapInfoAssetPath} - not found!");
			}

			var jsonData = JsonMapper.ToObject<List<MapInfoData>>(mapInfoDataAsset.text);	
			// Each entry's Key string is parsed by name into an EMapType. An unknown name makes
			// Enum.Parse throw, and a repeated key makes ToDictionary throw. In both cases the
			// assignment is skipped, and any dictionary from an earlier successful call stays in
			// place. A successful call replaces the earlier dictionary.
			_mapInfoDataStorage = jsonData.ToDictionary(k => (EMapType)Enum.Parse(typeof(EMapType), k.Key), v => v);
		}

		public IEnumerable<EMapType> GetAllMapsKeys()
		{
			if(_mapInfoDataStorage == null)
			{
				throw new Exception("Error. LoadData() not called. Collection is empty.");
			}

			return _mapInfoDataStorage.Keys;
		}

		public IEnumerable<MapInfoData> GetAllMapsInfo()
		{
			return _mapInfoDataStorage.Values;
		}

		public MapInfoData GetMapInfo(EMapType mapKey)
		{
			if(_mapInfoDataStorage == null)
			{
				throw new Exception("Error. LoadData() not called. Collection is empty.");
			}

			if(!_mapInfoDataStorage.ContainsKey(mapKey))
			{
				throw new Exception($"Error. Null reference to MapInfoData. {mapKey} - not found.");
			}

			return _mapInfoDataStorage[mapKey];
		}
	}
}
