/*
 * Keeps a game clock that follows the server's clock. After Initialize registers it, CustomUpdate
 * polls the network time every frame until the value is positive. At that point it records that
 * server time and the matching local Time.time, stops polling and marks the clock initialized.
 * Each resume from pause recomputes the gap between server and local elapsed time, and GameTime
 * adds that gap to Time.time. Before initialization GameTime is 0.
 */
namespace ShooterEngine.GameCore.Game.Common.GameTimeProvider
{
    using System;

    using Engine.Extensions.Unity.Interfaces;
    using Engine.Extensions.Unity.UnityEventMediator.Interfaces;

    using Network.Interfaces;

    using UnityEngine;

    public class GameTimeProvider : IGameTimeProvider, IApplicationPauseListener, IUpdatable, IDisposable
    {
        private readonly IUnityEventMediator _unityEventMediator;
        private readonly INetworkTimeProvider _networkTimeProvider;

        private float _deltaTime;
        private float _clientTimeOnStart;
        private double _serverTimeOnStart;

        public GameTimeProvider
        (INetworkTimeProvider networkTimeProvider
        , IUnityEventMediator unityEventMediator
        )
        {
            this._unityEventMediator = unityEventMediator;
            this._networkTimeProvider = networkTimeProvider;
        }

        public float GameTime => this.IsInitialized 
        ? Time.time + this._deltaTime
        : 0f;
        public bool IsInitialized { get; private set; }

        public void Initialize()
        {
            this._unityEventMediator.Register((IApplicationPauseListener) this);
            this._unityEventMediator.Register((IUpdatable) this);
        }

        public void CustomUpdate(float deltaTime)
        {
            this._serverTimeOnStart = this._networkTimeProvider.NetworkTime;
            if (this._serverTimeOnStart > 0)
            {
                this._clientTimeOnStart = Time.time;
                this._unityEventMediator.UnRegister((IUpdatable) this);
                this.IsInitialized = true;
            }
        }

        /// <summary>
        /// Once initialized, CustomUpdate has already removed the update listener, so only the
        /// pause listener is left to remove.
        /// </summary>
        public void Dispose()
        {
            this._unityEventMediator.UnRegister((IApplicationPauseListener) this);
            if (!this.IsInitialized)
            {
                this._unityEventMediator.UnRegister((IUpdatable) this);
            }
        }

        public void OnApplicationPause(bool pauseStatus)
        {
            // Only the resume case (false) corrects the clock. Example: if the server went from
            // 1000 to 1010 since the start (10 s) while Time.time went from 5 to 7 (2 s),
            // _deltaTime becomes 8 and GameTime reads Time.time + 8. The gap is measured from the
            // start each time, so it replaces the previous value rather than adding to it.
            if (!pauseStatus)
            {
                if (this.IsInitialized)
                {
                    var serverTimeDelta = (float) (this._networkTimeProvider.NetworkTime -
                                                   this._serverTimeOnStart);
                    var clientTimeDelta = Time.time - this._clientTimeOnStart;
                    this._deltaTime = serverTimeDelta - clientTimeDelta;
                }
            }
        }
    }
}
