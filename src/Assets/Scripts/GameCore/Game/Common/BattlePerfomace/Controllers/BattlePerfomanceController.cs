/*
 * Adds up frame count, elapsed time and one ping sample per update over its whole lifetime, with
 * no reset. It reports lifetime averages and the highest ping seen.
 */
using Engine.Extensions.Unity.Interfaces;
using Network.Interfaces;
using ShooterEngine.GameCore.Game.Common.BattlePerfomace.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.BattlePerfomace.Controllers
{
    public class BattlePerfomanceController : IBattlePerfomanceController, IUpdatable
    {
        private readonly INetworkPingProvider<CloudRegionCode> _networkPingProvider;

        private int _framesCount;
        private float _framesTime;
        /// <summary>
        /// A long sum gives far more headroom than int when pings from many frames are added.
        /// </summary>
        private long _pingsSum;
        private int _maxPing;

        public BattlePerfomanceController(INetworkPingProvider<CloudRegionCode> networkPingProvider)
        {
            _networkPingProvider = networkPingProvider;
        }

        public void CustomUpdate(float deltaTime)
        {
            int ping = _networkPingProvider.GetPing();

            _framesCount++;
            _framesTime += deltaTime;
            _pingsSum += ping;
            _maxPing = Mathf.Max(_maxPing, ping);
        }

        public int GetAverageFps()
        {
            // Zero until any time has passed; 120 frames over 2.0 s gives 60.
            return _framesTime > 0f ? Mathf.RoundToInt(_framesCount / _framesTime) : 0;
        }

        public int GetAveragePing()
        {
            // The float cast avoids integer division: a sum of 305 over 4 frames gives 76.25,
            // which rounds to 76.
            return _framesCount > 0 ? Mathf.RoundToInt((float) _pingsSum / _framesCount) : 0;
        }

        public int GetMaxPing()
        {
            return _maxPing;
        }
    }
}
