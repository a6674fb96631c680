/*
 * Configures network disconnect rules for a match from config values and the current ping. Build
 * reads the ping limit and the background-pause timeout, then takes one of two branches. Above the
 * limit, ping-based disconnects are switched off, the background timeout is made effectively
 * unlimited and a room property is set. Otherwise the ping disconnect settings come from config,
 * and an ad callback lifts the background timeout while an ad is shown. All of this happens in a
 * single Build call.
 */
using Engine.Extensions.ConfigsProvider.Interfaces;
using Engine.PluginWrappers.Advertisings.Interfaces;
using ShooterEngine.GameCore.Game.Common.EntitiesBuilders.Interfaces;
using ShooterEngine.General.Enums;
using Network.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.EntitiesBuilders.Builders
{
    public class GameNetworkRulesBuilder :INetworkDisconnectBuilder
    {
        private readonly IConfigsProvider<EConfigProperty> _configsProvider;
        private readonly INetworkDiconnectObserver _networkDisconnectObserver;
        private readonly IAds _ads;
        private readonly INetworkPingProvider<CloudRegionCode> _networkPingProvider;
        private readonly INetworkProperties _networkProperties;

        public GameNetworkRulesBuilder(IConfigsProvider<EConfigProperty> configsProvider, INetworkDiconnectObserver networkDisconnectObserver, IAds ads, INetworkPingProvider<CloudRegionCode> networkPingProvider, INetworkProperties networkProperties)
        {
            _configsProvider = configsProvider;
            _networkDisconnectObserver = networkDisconnectObserver;
            _ads = ads;
            _networkPingProvider = networkPingProvider;
            _networkProperties = networkProperties;
        }

        public void Build()
        {
            // Both values are read once. disconnectPauseTimeout is also captured by the ad
            // callback below, so that callback keeps using the value read here.
            int maxPingForOnlinePlay = _configsProvider.GetIntegerValue(EConfigProperty.MaxPingForOnlinePlay);
            int disconnectPauseTimeout = _configsProvider.GetIntegerValue(EConfigProperty.DisconnectApplicationPauseTimeoutGame);
            
            // The comparison is strictly greater, so a ping equal to the limit (for example 150
            // against 150) still takes the normal branch.
            if (_networkPingProvider.GetPing() > maxPingForOnlinePlay)
            {
                Debug.LogError("High ping! The game is in a closed room. Disable by ping - disabled.");
                _networkDisconnectObserver.SetDisconnectByPingEnable(false);
                // float.MaxValue means the background timeout can never be reached in this branch.
                _networkDisconnectObserver.SetDisconnectBackgroundTimeout(float.MaxValue);
                _networkProperties.SetProperty("C4", "TRUE");
            }
            else
            {
                _networkDisconnectObserver.SetDisconnectBackgroundTimeout(disconnectPauseTimeout);
                _networkDisconnectObserver.SetDisconnectByPingEnable(_configsProvider.GetBooleanValue(EConfigProperty.DisconnectByPingEnable));
                // The integer max-ping value and the float timeout value are read from separate
                // config entries and passed together.
                _networkDisconnectObserver.SetMaxPingForDisconnect(
                    _configsProvider.GetIntegerValue(EConfigProperty.DisconnectMaxPing),
                    _configsProvider.GetFloatValue(EConfigProperty.DisconnectMaxPingTimeOut));
                
                // While an ad is open, the background timeout is raised to float.MaxValue, so time
                // spent in an ad is not cut off by it. When the ad closes, the timeout returns to
                // the config value read at the start of Build.
                _ads.SetOnShowAd(adIsOpen =>
                {
                     _networkDisconnectObserver.SetDisconnectBackgroundTimeout(adIsOpen? float.MaxValue : disconnectPauseTimeout);
                });     
            }
        }
    }
}
