/*
 * Drives the login screen's region picker. InitializeRegions builds one row view per region and
 * blocks login, and the first CustomUpdate then connects to the name server. On success login is
 * unblocked, the initial region becomes selected, and pings are refreshed at once and then every
 * three seconds by a coroutine. On failure every row shows -1 and the next update retries.
 * BinderInitialize must run before InitializeRegions, and Dispose stops the ping loop so that late
 * ping replies are ignored.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Engine.Extensions.StateController.Interfaces;
using Engine.Extensions.Unity.Interfaces;
using Engine.Extensions.Unity.UnityApi.Interfaces;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using Engine.LBV.Interfaces;
using Network.Interfaces;
using ShooterEngine.General.SettingsWindow.Views;
using ShooterEngine.GameCore.Login.Enums;
using ShooterEngine.GameCore.Login.Interfaces;
using UnityEngine;
using Object = UnityEngine.Object;

#pragma warning disable 0219
#pragma warning disable 0649

namespace ShooterEngine.GameCore.Login.Controllers
{
	public class SelectRegionController<TRegion> : ISelectRegionController<TRegion>, ILogic<ESelectRegionLogicUnit>, IUpdatable, System.IDisposable where TRegion : struct
	{
		private const string RegionRowView = "Login/RegionRow";

		private readonly IDictionary<TRegion, SelectRegionRowView> _regionRowViews;

		private readonly INetworkConnector _networkConnector;

		private readonly INetworkPingProvider<TRegion> _networkPingProvider;

		private readonly IStateController<ELoginState> _stateController;

		private readonly IUnityAPI _unityApi;

		private readonly IUnityResourceProvider _resourceProvider;
		
		/// <summary>
		/// Cleared only by Dispose; the coroutine loop and the ping callback both check it, so work
		/// still in flight stops once it is false.
		/// </summary>
		private bool _updatePings = true;

		private bool _regionsSelectListState;

		/// <summary>
		/// Starts true so the first update connects; the failure handler sets it again, which
		/// allows one new attempt on the update after each failure.
		/// </summary>
		private bool _tryConnect = true;

		/// <summary>
		/// Region to select once connected; SelectedRegion keeps its default value until then.
		/// </summary>
		private TRegion _currentRegion;

		private TRegion[] _regions;

		private IEnumerator _updatePingCourotine;

		private IBinder<ESelectRegionLogicUnit> _binder;

		public SelectRegionController(IUnityResourceProvider resourceProvider, INetworkPingProvider<TRegion> networkPingProvider, INetworkConnector networkConnector, IStateController<ELoginState> stateController, IUnityAPI unityApi)
		{
			_networkConnector = networkConnector;
			_networkPingProvider = networkPingProvider;
			_resourceProvider = resourceProvider;
			_stateController = stateController;
			_unityApi = unityApi;
			_regionRowViews = new Dictionary<TRegion, SelectRegionRowView>();
		}

		public TRegion SelectedRegion { get; private set; }

		private string CurrentRegionString => SelectedRegion.ToString().ToUpper();

		public void BinderInitialize(IBinder<ESelectRegionLogicUnit> binder)
		{
			_binder = binder;

			_binder.AddListenerObject(ESelectRegionLogicUnit.ListButtonPressed, ListButtonPressed);
		}

		private void ListButtonPressed(object someObject)
		{
			_regionsSelectListState = !_regionsSelectListState;

			_binder.InvokeEvent(ESelectRegionLogicUnit.SwitchListState, _regionsSelectListState);
		}

		/// <summary>
		/// Each region gets a new row that starts at ping 0 and is wired to select that region. The
		/// unboxing cast only succeeds when TRegion is CloudRegionCode and otherwise throws
		/// InvalidCastException.
		/// </summary>
		public void InitializeRegions(TRegion[] regions, TRegion currentRegion)
		{
			_regions = regions;
			_currentRegion = currentRegion;
			_stateController.Advance(ELoginState.Blocked);
			
			_binder.InvokeEvent(ESelectRegionLogicUnit.DrawCurrentRegion);

			foreach (var region in regions)
			{
				SelectRegionRowView selectRegionRow = CreateRegionRow();
				selectRegionRow.SetRegion((CloudRegionCode) (object) region);
				selectRegionRow.SetSelectCallback(() => SelectRegion(region));
				selectRegionRow.SetPing(0);

				_regionRowViews[region] = selectRegionRow;

				_binder.InvokeEvent(ESelectRegionLogicUnit.AttachRegionRow, selectRegionRow.transform);
			}
		}

		private void UpdatePings()
		{
			_networkPingProvider.GetPings(_regions, (IDictionary<TRegion, int> regionPings) =>
			{
				if (!_updatePings)
				{
					return;
				}

				// A null result marks every row -1; otherwise each reported region's row gets its
				// ping, and a reported region that has no row throws KeyNotFoundException.
				if (regionPings != null)
				{
					var orderedPings = regionPings.OrderByDescending((k) => k.Value);
					foreach (KeyValuePair<TRegion, int> regionPing in orderedPings)
					{
						_regionRowViews[regionPing.Key].SetPing(regionPing.Value);
					}
				}
				else
				{
					foreach (KeyValuePair<TRegion, SelectRegionRowView> regionRowView in _regionRowViews)
					{
						regionRowView.Value.SetPing(-1);
					}
				}
			}, 3f);
		}

		private IEnumerator UpdatePingsCoroutine()
		{
			var delay = new WaitForSeconds(3);

			// The flag is read again after each wait, so a Dispose during the three-second delay
			// prevents one more refresh.
			while (_updatePings)
			{
				yield return delay;
				if (_updatePings)
				{
					UpdatePings();
				}
			}
		}

		/// <summary>
		/// Picking a row also closes the list and resets the toggle flag, so the next list button
		/// press opens the list again.
		/// </summary>
		private void SelectRegion(TRegion region)
		{
			SelectedRegion = region;
			_regionsSelectListState = false;

			_binder.InvokeEvent(ESelectRegionLogicUnit.SwitchListState, false);
			_binder.InvokeEvent(ESelectRegionLogicUnit.DrawCurrentRegion, CurrentRegionString);
		}

		/// <summary>
		/// The row prefab is loaded and instantiated on every call, and the new row is activated
		/// explicitly.
		/// </summary>
		private SelectRegionRowView CreateRegionRow()
		{
			GameObject rowResource = _resourceProvider.LoadAsset<GameObject>(RegionRowView);
			GameObject rowObject = Object.Instantiate(rowResource);
			var regionRow = rowObject.GetComponent<SelectRegionRowView>();
			regionRow.gameObject.SetActive(true);

			return regionRow;
		}

		public void Dispose()
		{
			_updatePings = false;
			if (_updatePingCourotine != null)
			{
				_unityApi.StopCoroutineDelegate(_updatePingCourotine);
			}
		}

		public void CustomUpdate(float deltaTime)
		{
			if (_tryConnect)
			{
				_tryConnect = false;
				_networkConnector.ConnectToNameServer(OnConnectedToNameServer, OnFailConnectToNameServer);
			}
		}

		private void OnConnectedToNameServer()
		{
			UpdatePings();

			_stateController.Advance(ELoginState.Normal);

			SelectedRegion = _currentRegion;

			_binder.InvokeEvent(ESelectRegionLogicUnit.DrawCurrentRegion, CurrentRegionString);

			_updatePingCourotine = UpdatePingsCoroutine();
			_unityApi.StartCoroutineDelegate(_updatePingCourotine);
		}

		private void OnFailConnectToNameServer()
		{
			_tryConnect = true;
			_stateController.Advance(ELoginState.Blocked);

			foreach (KeyValuePair<TRegion, SelectRegionRowView> regionRowView in _regionRowViews)
			{
				regionRowView.Value.SetPing(-1);
			}
		}
	}
}
