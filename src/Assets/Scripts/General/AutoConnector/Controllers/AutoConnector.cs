/*
 * Drives a retrying connection sequence to a network game lobby from the per-frame update loop.
 * ConnectToBestServer only configures the connector and raises a flag. The next CustomUpdate
 * clears the flag and runs TryConnect, which connects to the name server, chooses a region,
 * connects to the game server, sets the nickname and joins the lobby. Every failure callback
 * raises the flag again, so the whole sequence restarts from the name server on a later update
 * until the lobby join reports success through the stored onComplete.
 */
using System;
using System.Linq;
using Engine.Extensions.Unity.Interfaces;
using Network.Interfaces;
using ShooterEngine.General.AnalyticsEvents.Interfaces;
using ShooterEngine.General.AutoConnector.Interfaces;
using ShooterEngine.GameCore.Shared;

namespace ShooterEngine.General.AutoConnector.Controllers
{
    public class AutoConnector : IAutoConnector, IUpdatable
    {
        private readonly INetworkConnector _networkConnector;
        private readonly INetworkPingProvider<CloudRegionCode> _networkPingProvider;
        private readonly SharedData _sharedData;
        private readonly IAnalyticsEvents _analytics;

        /// <summary>
        /// ConnectToBestServer and every failure path set this flag, and CustomUpdate consumes it,
        /// so at most one attempt starts per update.
        /// </summary>
        private bool _tryConnect;
        private Action _onComplete;
        private CloudRegionCode[] _regions;
        private CloudRegionCode _bestPingRegion;

        public AutoConnector(
            INetworkConnector networkConnector,
            INetworkPingProvider<CloudRegionCode> networkPingProvider,
            SharedData sharedData,
            IAnalyticsEvents analytics)
        {
            _networkConnector = networkConnector;
            _networkPingProvider = networkPingProvider;
            _sharedData = sharedData;
            _analytics = analytics;
        }

        public void ConnectToBestServer(CloudRegionCode[] regions, Action onComplete)
        {
            _networkConnector.Configure("Jsons/PhotonConfig");
            _regions = regions;
            _onComplete = onComplete;
            _tryConnect = true;
        }

        private void TryConnect()
        {
            _networkConnector.ConnectToNameServer(() =>
            {
                // A stored preferred region skips pinging; CloudRegionCode.none means no region
                // has been saved yet.
                if (_sharedData.PreferredRegion == CloudRegionCode.none)
                {
                    _networkPingProvider.GetPings(_regions, regionPings =>
                    {
                        if (regionPings != null)
                        {
                            // Orders regions by ascending ping value so the first entry is the
                            // fastest; for example, pings A: 40 and B: 90 pick A. An empty result
                            // gives the default key from FirstOrDefault.
                            var sort = regionPings.OrderBy(k => k.Value);
                            _bestPingRegion = sort.FirstOrDefault().Key;
                            // Saving the choice makes later calls take the else branch and connect
                            // straight to this region without pinging again.
                            _sharedData.PreferredRegion = _bestPingRegion;
                            _sharedData.Save();
                            _analytics.SendEventPreferredRegion(_sharedData.PreferredRegion);
                            _networkConnector.ConnectToGameServer(_bestPingRegion, () =>
                            {
                                _networkConnector.SetNickname(_sharedData.PlayerNickname);
                                _networkConnector.ConnectAndJoinLobby ("lobby", _onComplete, SetTryConnect);
                            }, SetTryConnect);
                        }
                        else
                        {
                            SetTryConnect();
                        }
                    }, 3f);
                }
                else
                {
                    _networkConnector.ConnectToGameServer(_sharedData.PreferredRegion, () =>
                    {
                        _networkConnector.SetNickname(_sharedData.PlayerNickname);
                        _networkConnector.ConnectAndJoinLobby ("lobby", _onComplete, SetTryConnect);
                    }, SetTryConnect);
                }
            }, SetTryConnect);
        }

        private void SetTryConnect()
        {
            _tryConnect = true;
        }

        public void CustomUpdate(float deltaTime)
        {
            if (_tryConnect)
            {
                // The flag is cleared before TryConnect so that a failure callback raised during
                // the attempt can set it again without being overwritten.
                _tryConnect = false;
                TryConnect();
            }
        }
    }
}
