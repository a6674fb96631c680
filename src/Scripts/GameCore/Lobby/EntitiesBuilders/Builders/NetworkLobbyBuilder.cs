/*
 * Wires the lobby's network behaviour: Build makes sure a server connection exists, reconnects
 * after a disconnect, lengthens the background disconnect timeout while an ad is shown, and hands
 * the region list to the settings controller. While any connection attempt runs, the main menu is
 * shown with its battle button disabled, and the connector's completion callback enables the
 * button again.
 */
using Engine.Extensions.ConfigsProvider.Interfaces;
using Engine.Extensions.WindowFSM.Interfaces;
using Engine.PluginWrappers.Advertisings.Interfaces;
using Network.Interfaces;
using ShooterEngine.General.AutoConnector.Interfaces;
using ShooterEngine.General.Enums;
using ShooterEngine.General.SettingsWindow.Interfaces;
using ShooterEngine.GameCore.Lobby.Enums;
using ShooterEngine.GameCore.Lobby.EntitiesBuilders.Interfaces;
using ShooterEngine.GameCore.Lobby.MainMenu.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Lobby.EntitiesBuilders.Builders
{
    public class NetworkLobbyBuilder : INetworkLobbyBuilder
    {
        private readonly IAds _ads;
        private readonly IAutoConnector _autoConnector;
        private readonly IConfigsProvider<EConfigProperty> _configsProvider;
        private readonly IMainMenuController _menuController;
        private readonly INetworkConnector _networkConnector;
        private readonly INetworkDiconnectObserver _networkDiconnectObserver;
        private readonly ISettingsServerController _settingsServerController;
        private readonly IWindowFSM<ELobbyWindowType> _windowFSM;

        public NetworkLobbyBuilder(
            IConfigsProvider<EConfigProperty> configsProvider,
            INetworkDiconnectObserver networkDiconnectObserver,
            INetworkConnector networkConnector,
            IAds ads,
            ISettingsServerController settingsServerController,
            IAutoConnector autoConnector,
            IMainMenuController menuController,
            IWindowFSM<ELobbyWindowType> windowFSM)
        {
            _ads = ads;
            _autoConnector = autoConnector;
            _configsProvider = configsProvider;
            _menuController = menuController;
            _networkConnector = networkConnector;
            _networkDiconnectObserver = networkDiconnectObserver;
            _settingsServerController = settingsServerController;
            _windowFSM = windowFSM;
        }

        public void Build()
        {
            // The same six regions serve the first connection, every reconnect and the server
            // settings, so changing this list affects all three.
            CloudRegionCode[] regions =
                {
                    CloudRegionCode.asia,
                    CloudRegionCode.ru,
                    CloudRegionCode.eu,
                    CloudRegionCode.us,
                    CloudRegionCode.jp,
                    CloudRegionCode.cae
                };
            // When the connector already reports a joined lobby no connection is started, and only
            // the observers below are configured.
            if (!_networkConnector.JoinedInLobby)
            {
                _windowFSM.Advance(ELobbyWindowType.MainMenu);
                _menuController.SetBattleButtonInteractable(false);
                _autoConnector.ConnectToBestServer(regions, () =>
                {
                    _menuController.SetBattleButtonInteractable(true);
                });
            }

            // Read once here and reused by the ad callback to restore the timeout after an ad
            // closes.
            float disconnectPauseTimeout = _configsProvider.GetFloatValue(EConfigProperty.DisconnectApplicationPauseTimeoutLobby);
            _networkDiconnectObserver.SetDisconnectBackgroundTimeout(disconnectPauseTimeout);

            // Shared by the disconnect callback and its completion callback: it is set once a
            // reconnect starts and cleared when that reconnect completes, so further disconnect
            // notifications in between start no second attempt.
            bool disconnected = false;
            _networkDiconnectObserver.SetDisconnectCallback(() =>
            {
                if (!disconnected)
                {
                    _windowFSM.Advance(ELobbyWindowType.MainMenu);
                    _menuController.SetBattleButtonInteractable(false);
                    _autoConnector.ConnectToBestServer(regions, () =>
                    {
                        _menuController.SetBattleButtonInteractable(true);
                        disconnected = false;
                    });
                    disconnected = true;
                }
            });
            _ads.SetOnShowAd(adIsOpen =>
            {
                if (adIsOpen)
                {
                    // While an ad is open the timeout is raised to float.MaxValue, so time spent
                    // in the background during the ad does not reach it; closing the ad restores
                    // the configured value.
                    _networkDiconnectObserver.SetDisconnectBackgroundTimeout(float.MaxValue);
                }
                else
                {
                    _networkDiconnectObserver.SetDisconnectBackgroundTimeout(disconnectPauseTimeout);
                }
            });

            _settingsServerController.InitializeRegions(regions);
        }
    }
}
