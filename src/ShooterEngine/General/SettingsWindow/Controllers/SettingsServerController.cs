/*
 * Manages the server region page. It builds one pooled row view per region and polls ping times
 * for all regions on a timer, updating each row. When a row is chosen, it asks for confirmation,
 * then saves the preferred region, disconnects and loads the login scene. BinderInitialize must
 * run before InitializeRegions, because rows are attached to the view through the binder.
 * InitializeRegions must run before CustomUpdate, which pings _regions. Rows are kept in
 * _regionRowViews, keyed by region, so ping results reach the matching row.
 */
using System.Collections.Generic;
using Engine.Extensions.AudioController.Interfaces;
using Engine.Extensions.SceneNavigation.Interfaces;
using Engine.Extensions.Unity.Interfaces;
using Engine.Extensions.WindowController.Interfaces;
using Engine.Extensions.WindowFSM.Interfaces;
using Engine.LBV.Interfaces;
using Engine.PluginWrappers.Localization.Interfaces;
using ExitGames.Client.Photon;
using General.Enums;
using Network.Interfaces;
using ShooterEngine.General.AnalyticsEvents.Interfaces;
using ShooterEngine.GameCore.Lobby.Enums;
using ShooterEngine.GameCore.Shared;
using ShooterEngine.General.MessageBox.Interfaces;
using ShooterEngine.General.Pool.Interfaces;
using ShooterEngine.General.SettingsWindow.Enums;
using ShooterEngine.General.SettingsWindow.Interfaces;
using ShooterEngine.General.SettingsWindow.Views;
using UnityEngine;

namespace ShooterEngine.General.SettingsWindow.Controllers
{
    public class SettingsServerController : ISettingsServerController, IUpdatable
    {
        private const string RegionRowName = "RegionRow";
        private const string ClickSound = "click";
        
        /// <summary>
        /// Seconds between ping rounds; the same value is passed to the ping provider as its
        /// timeout.
        /// </summary>
        private const float UpdatePingTimeout = 3f;
        
        private readonly IWindowFSM<ELobbyWindowType> _windowFsm;
        private readonly SharedData _sharedData;
        private readonly IMessageBox _messageBox;
        private readonly IPoolWrapper _poolWrapper;
        private readonly INetworkPingProvider<CloudRegionCode> _networkPingProvider;
        private readonly INetworkConnector _networkConnector;
        private readonly ISceneNavigation<ESceneType> _sceneNavigation;
        private readonly IAudioController _audioController;
        private readonly ITranslator _translator;
        /// <summary>
        /// Created empty in the constructor and filled by InitializeRegions. A later duplicate
        /// region in the array replaces the earlier entry.
        /// </summary>
        private readonly IDictionary<CloudRegionCode, SelectRegionRowView> _regionRowViews;
        private readonly IAnalyticsEvents _analytics;

        private IBinder<ESettingsServerLogicUnit> _binder;
        private CloudRegionCode[] _regions;
        /// <summary>
        /// Starts at 0, so the first CustomUpdate call starts a ping round immediately.
        /// </summary>
        private float _updatePingTimer;

        public SettingsServerController(
            IWindowFSM<ELobbyWindowType> windowFsm,
            SharedData sharedData,
            ITranslator translator,
            IMessageBox messageBox,
            IPoolWrapper poolWrapper,
            INetworkPingProvider<CloudRegionCode> networkPingProvider,
            INetworkConnector networkConnector,
            ISceneNavigation<ESceneType> sceneNavigation,
            IAudioController audioController,
            IAnalyticsEvents analytics)
        {
            _windowFsm = windowFsm;
            _sharedData = sharedData;
            _messageBox = messageBox;
            _poolWrapper = poolWrapper;
            _networkPingProvider = networkPingProvider;
            _networkConnector = networkConnector;
            _sceneNavigation = sceneNavigation;
            _audioController = audioController;
            _translator = translator;
            _analytics = analytics;
            
            _regionRowViews = new Dictionary<CloudRegionCode, SelectRegionRowView>();
        }

        public void BinderInitialize(IBinder<ESettingsServerLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ESettingsServerLogicUnit.OpenButtonPressed, OpenButtonPressed);
            _binder.AddListenerObject(ESettingsServerLogicUnit.BackButtonPressed, BackButtonPressed);
            _binder.AddListenerObject(ESettingsServerLogicUnit.CloseButtonPressed, CloseButtonPressed);
            _binder.AddListenerObject(ESettingsServerLogicUnit.SelectRegion, SelectRegion);
        }

        /// <summary>
        /// Each row starts with ping 0 and not interactable; it becomes selectable only once ping
        /// results arrive.
        /// </summary>
        public void InitializeRegions(CloudRegionCode[] regions)
        {
            _regions = regions;

            foreach (var region in regions)
            {
                var regionRow = CreateRegionRow();
                        
                regionRow.SetRegion(region);
                regionRow.SetPing(0);
                regionRow.SetInteractable(false);
                
                _binder.InvokeEvent(ESettingsServerLogicUnit.AttachRegionRow, regionRow);
                _regionRowViews[region] = regionRow;
            }
        }

        private SelectRegionRowView CreateRegionRow()
        {
            // Rows come from the pool under the RegionRowName key. The spawned object must carry a
            // SelectRegionRowView, otherwise GetComponent returns null.
            var regionRowObject = _poolWrapper.Spawn(RegionRowName, Vector3.zero, Quaternion.identity);
            var regionRowView = regionRowObject.GetComponent<SelectRegionRowView>();

            return regionRowView;
        }

        /// <summary>
        /// The payload is a boxed CloudRegionCode. The page moves to the main menu state while the
        /// confirmation box is shown, and the callback moves back to the server page whatever the
        /// answer is.
        /// </summary>
        private void SelectRegion(object someObject)
        {
            var region = (CloudRegionCode) someObject;
            
            _windowFsm.Advance(ELobbyWindowType.MainMenu);
            _audioController.AudioController2D.PlayOneSound(ClickSound);
            
            // The message is the localized template with the upper-cased region name inserted at
            // {0}; the buttons are the localized OK and CANCEL.
            _messageBox.ShowRequestMessage(_translator.Get("CHANGE_REGION"), string.Format(_translator.Get("CHANGE_REGION_MSG"), region.ToString().ToUpper()), result =>
            {
                // On confirmation, the new region is saved and reported, the analytics event is
                // sent, the network connection is dropped and the login scene is requested.
                if (result)
                {
                    var oldRegion = _sharedData.PreferredRegion;
                    _sharedData.PreferredRegion = region;
                    _sharedData.Save();
                    _analytics.AnalyticsChangeSettingsController.ChangeServer(oldRegion.ToString(), _sharedData.PreferredRegion.ToString());
                    _analytics.SendEventChangeSettings();
                    _networkConnector.Disconnect();
                    _sceneNavigation.LoadScene(ESceneType.Login);
                }
                
                // Runs on cancel as well. On confirm it still runs, after LoadScene has been
                // called.
                _windowFsm.Advance(ELobbyWindowType.SettingsServer);
            }, _translator.Get("OK"), _translator.Get("CANCEL"));
        }

        /// <summary>
        /// Counts down by frame time. At zero or below, it resets to UpdatePingTimeout and requests
        /// pings; at 0.016 s per frame, that is one round about every 188 frames.
        /// </summary>
        public void CustomUpdate(float deltaTime)
        {
            _updatePingTimer -= deltaTime;

            if (_updatePingTimer <= 0f)
            {
                _updatePingTimer = UpdatePingTimeout;
                UpdatePings();
            }
        }

        private void UpdatePings()
        {
            // Results come back through the callback. A null result is handled as a failure: every
            // row is greyed out and shows ping -1.
            _networkPingProvider.GetPings(_regions, regionPings =>
            {
                if (regionPings != null)
                {
                    foreach (KeyValuePair<CloudRegionCode, int> ping in regionPings)
                    {
                        _regionRowViews[ping.Key].SetPing(ping.Value);
                        // A row is selectable only if it is not the current preferred region and
                        // its ping is positive. A key missing from _regionRowViews would throw
                        // KeyNotFoundException.
                        _regionRowViews[ping.Key].SetInteractable(ping.Key != _sharedData.PreferredRegion && ping.Value > 0);
                    }
                }
                else
                {
                    foreach (var regionRowView in _regionRowViews)
                    {
                        regionRowView.Value.SetPing(-1);
                        regionRowView.Value.SetInteractable(false);
                    }
                }
            }, UpdatePingTimeout);
        }

        private void OpenButtonPressed(object someObject)
        {
            _audioController.AudioController2D.PlayOneSound(ClickSound);
            _windowFsm.Advance(ELobbyWindowType.SettingsServer);
        }
        
        private void BackButtonPressed(object someObject)
        {
            _audioController.AudioController2D.PlayOneSound(ClickSound);
            _windowFsm.Advance(ELobbyWindowType.SettingsGeneral);
        }
        
        private void CloseButtonPressed(object someObject)
        {
            _audioController.AudioController2D.PlayOneSound(ClickSound);
            // Unlike the language page, closing here sends no settings-change analytics event.
            _windowFsm.Advance(ELobbyWindowType.MainMenu);
        }

        public void Show()
        {
            _binder.InvokeEvent(ESettingsServerLogicUnit.Open);
        }

        public void Close()
        {
            _binder.InvokeEvent(ESettingsServerLogicUnit.Close);
        }
    }
}
