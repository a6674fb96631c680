/*
 * Drives a lobby map carousel: Initialization pulls every map key from the provider, keeps only
 * the enabled maps in provider order, and shows the first one. Left and right button events from
 * the binder step an index backwards or forwards with wraparound. Each shown map sends its data
 * and a loaded icon sprite back through the binder and records its key for GetCurrentMapKey.
 * BinderInitialize must run before Initialization, because showing a map invokes events on the
 * binder.
 */
#region namespaces

using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Lobby.MapInfoDataProvider.Data;
using ShooterEngine.GameCore.Lobby.MapInfoDataProvider.Interfaces;
using ShooterEngine.GameCore.Lobby.MapSelector.Enums;
using ShooterEngine.GameCore.Lobby.MapSelector.Interfaces;
using ShooterEngine.General.Enums;
using UnityEngine;

#endregion

namespace ShooterEngine.GameCore.Lobby.MapSelector.Controllers
{
	public class MapSelectorController : IMapSelector, ILogic<EMapSelectorLogicUnit>
	{
		#region Constants

		public const string IconsPath = "MapIcons/";

		#endregion

		#region Resources

		private readonly IMapInfoDataProvider _mapInfoDataProvider;
		private readonly IUnityResourceProvider _resourceProvider;

		#endregion

		#region Fields

		private IBinder<EMapSelectorLogicUnit> _binder;

		private IList<EMapType> _mapsKeyStorage;

		private IList<MapInfoData> _mapsInfoStorage;

		/// <summary>
		/// Position within _mapsInfoStorage of the map being shown, not within _mapsKeyStorage,
		/// since disabled maps are skipped.
		/// </summary>
		private int _listIndexer;

		private EMapType _currentMapKey;

		#endregion

		#region Class lifecycle

		public MapSelectorController(IMapInfoDataProvider mapInfoDataProvider, IUnityResourceProvider resourceProvider)
		{
			_mapInfoDataProvider = mapInfoDataProvider;
			_resourceProvider = resourceProvider;
		}

		#endregion

		#region ILogic

		public void BinderInitialize(IBinder<EMapSelectorLogicUnit> binder)
		{
			_binder = binder;
			_binder.AddListenerObject(EMapSelectorLogicUnit.LeftButtonPress, ShowPreviousMapInfo);
			_binder.AddListenerObject(EMapSelectorLogicUnit.RightButtonPress, ShowNextMapInfo);
		}

		#endregion

		#region IMapSelector

		public void Initialization()
		{
			_mapsKeyStorage = _mapInfoDataProvider.GetAllMapsKeys().ToList();
			_mapsInfoStorage = new List<MapInfoData>();
			foreach(var key in _mapsKeyStorage)
			{
				var mapInfoData = _mapInfoDataProvider.GetMapInfo(key);
				if(mapInfoData.Enabled)
				{
					_mapsInfoStorage.Add(mapInfoData);
				}
			}

			_listIndexer = 0;
			// With no enabled maps nothing is shown and _currentMapKey keeps its default value.
			if(_mapsInfoStorage.Count == 0)
			{
				return;
			}

			ShowMapInfo(_listIndexer);
		}

		#endregion

		#region Input events listeners

		private void ShowPreviousMapInfo(object someObject)
		{
			_listIndexer--;

			if(_mapsInfoStorage.Count == 0)
			{
				return;
			}

			// Wraps below zero to the last entry: with three maps, pressing left at index 0 gives
			// -1, which becomes 2.
			if(_listIndexer < 0 || _listIndexer > _mapsInfoStorage.Count-1)
			{
				_listIndexer = _mapsInfoStorage.Count-1;
			}

			ShowMapInfo(_listIndexer);
		}

		private void ShowNextMapInfo(object someObject)
		{
			_listIndexer++;

			if(_mapsInfoStorage.Count == 0)
			{
				return;
			}

			// Wraps past the end to the first entry: with three maps, pressing right at index 2
			// gives 3, which becomes 0.
			if(_listIndexer < 0 || _listIndexer > _mapsInfoStorage.Count-1)
			{
				_listIndexer = 0;
			}

			ShowMapInfo(_listIndexer);
		}

		#endregion

		#region Private methods

		private void ShowMapInfo(int listIndexer)
		{
			var mapInfoData = _mapsInfoStorage[listIndexer];
			var mapIcon = _resourceProvider.LoadAsset<Sprite>(IconsPath + mapInfoData.IconName);
			// Enum.Parse throws if Key does not name an EMapType member, so every enabled map's
			// key must match one.
			_currentMapKey = (EMapType)Enum.Parse(typeof(EMapType), mapInfoData.Key);
			_binder.InvokeEvent(EMapSelectorLogicUnit.ShowMapInfo, mapInfoData);
			_binder.InvokeEvent(EMapSelectorLogicUnit.SetMapIcon, mapIcon);
		}

		#endregion

		#region GetCurrentMapKey

		public EMapType GetCurrentMapKey()
		{
			return _currentMapKey;
		}

		#endregion
	}
}
