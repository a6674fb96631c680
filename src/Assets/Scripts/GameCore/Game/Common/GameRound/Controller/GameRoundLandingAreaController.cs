/*
 * Runs a separate countdown for the landing area phase. It is synced across clients like the round
 * timer but has no sounds or threshold levels. The master stores its network time in a room
 * property and starts the full duration. Other clients wait two seconds in a coroutine, then start
 * from the duration minus the time passed, and throw if the property is still missing. Every
 * whole-second tick goes to the view as seconds left, and the master writes the C4 room property
 * once when the time left reaches the survival close threshold. The binder must be set before
 * Initialize, which sends animation level 0 to the view.
 */
using System;
using System.Collections;
using Engine.Extensions.ConfigsProvider.Interfaces;
using Engine.Extensions.Unity.Interfaces;
using Engine.Extensions.Unity.UnityApi.Interfaces;
using Engine.LBV.Interfaces;
using Network.Interfaces;
using ShooterEngine.GameCore.Game.Common.GameRound.Enums;
using ShooterEngine.GameCore.Game.Common.GameRound.Interfaces;
using ShooterEngine.General.Enums;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.GameRound.Controller
{
    public class GameRoundLandingAreaController : IGameRoundLandingAreaController, ILogic<EGameRoundLandingAreaLogicUnit>, IApplicationPauseListener, IDisposable
    {
        /// <summary>
        /// Room property key holding the master's network time at landing start, as a float.
        /// </summary>
        private const string RoomLandingAreaStartTime = "roomLandingAreaStartTime";

        private const double TimeValueAroundZero = 0.0001;
        private const float DelayBeforeGetNetworkTime = 2.0f;

        private readonly INetworkProperties _networkProperties;
        private readonly INetworkTimeProvider _networkTimeProvider;
        private readonly IUnityAPI _unityAPI;
        private readonly IConfigsProvider<EConfigProperty> _configsProvider;
        private readonly TimeRoundController _timeRoundController;

        /// <summary>
        /// Set after the master stores the start or after the non-master delayed read, so the
        /// master branch in CustomUpdate runs only once.
        /// </summary>
        private bool _isTimerInitialized;
        private bool _roomWasClosed;

        private float _timeToCloseRoom;
        private float _landingAreaDuration;

        private IBinder<EGameRoundLandingAreaLogicUnit> _binder;

        public GameRoundLandingAreaController(INetworkProperties networkProperties, INetworkTimeProvider networkTimeProvider, IConfigsProvider<EConfigProperty> configsProvider,
            IUnityAPI unityAPI)
        {
            _networkProperties = networkProperties;
            _networkTimeProvider = networkTimeProvider;
            _configsProvider = configsProvider;
            _unityAPI = unityAPI;

            _timeRoundController = new TimeRoundController();
        }
        public bool RoundInProgress { get; private set; }

        public void BinderInitialize(IBinder<EGameRoundLandingAreaLogicUnit> binder)
        {
            _binder = binder;
        }

        public void Initialize()
        {
            RoundInProgress = true;

            // The close threshold reuses the survival mode config value.
            _timeToCloseRoom = _configsProvider.GetFloatValue(EConfigProperty.RoomTimeToCloseSurvival);
            _landingAreaDuration = _configsProvider.GetFloatValue(EConfigProperty.RoomLandingAreaDuration);

            // Non-master clients read the master's start once, after a fixed delay, with no
            // repeated attempts.
            if (!_networkProperties.LocalPlayerIsMaster)
                _unityAPI.StartCoroutineDelegate(UpdateTimerFromPropertyDelay());

            _timeRoundController.OnTimeChange += OnTimeChange;
            _timeRoundController.OnTimeComplited += OnTimeComplited;

            // Level 0 turns off the text pulse in GameTimeView.
            _binder.InvokeEvent(EGameRoundLandingAreaLogicUnit.SetAnimationLevel, 0);
        }

        public void AddOnComplete(Action action)
        {
            _timeRoundController.OnTimeComplited += action;
        }

        public void GameOver()
        {
            RoundInProgress = false;
        }

        public void CustomUpdate(float deltaTime)
        {
            if (RoundInProgress)
            {
                if (!_isTimerInitialized && _networkProperties.LocalPlayerIsMaster && _networkTimeProvider.NetworkTime > TimeValueAroundZero &&
                    _networkProperties.GetProperty(RoomLandingAreaStartTime) == null)
                {
                    MasterSetTimePropertyAndStartTimer();
                }

                if (_timeRoundController.Enable)
                {
                    _timeRoundController.CustomUpdate(deltaTime);

                    // Written once by the master when the time left reaches the close threshold;
                    // with threshold 20 and duration 60, this happens 40 s after the start.
                    if (_networkProperties.LocalPlayerIsMaster && !_roomWasClosed && _timeRoundController.CurrentTime <= _timeToCloseRoom)
                    {
                        _networkProperties.SetProperty("C4", "TRUE");
                        _roomWasClosed = true;
                    }
                }
            }
        }

        public void OnApplicationPause(bool pauseStatus)
        {
            if (RoundInProgress && _timeRoundController.Enable && !pauseStatus)
            {
                UpdateTimerFromProperty();
            }
        }

        /// <summary>
        /// Waits two seconds and syncs only if the phase is still running; the flag is set in
        /// either case.
        /// </summary>
        private IEnumerator UpdateTimerFromPropertyDelay()
        {
            yield return new WaitForSeconds(DelayBeforeGetNetworkTime);

            if(RoundInProgress)
                UpdateTimerFromProperty();

            _isTimerInitialized = true;
        }

        private void UpdateTimerFromProperty()
        {
            object property = _networkProperties.GetProperty(RoomLandingAreaStartTime);

            // A start value still missing after the delay raises an exception rather than
            // scheduling another read.
            if (property == null)
                throw new Exception($"Error. Network property {RoomLandingAreaStartTime} is null.");
            
            // Example: duration 60, start 500 and now 503 start the timer at 57.
            float timePassed = (float) _networkTimeProvider.NetworkTime - (float) property;
            _timeRoundController.Start(_landingAreaDuration - timePassed);
        }

        private void MasterSetTimePropertyAndStartTimer()
        {
            _isTimerInitialized = true;
            
            // The start is published before the local timer runs; a non-positive duration resets
            // the timer instead of starting it.
            _networkProperties.SetProperty(RoomLandingAreaStartTime, (float) _networkTimeProvider.NetworkTime);
            _timeRoundController.SetTimer(_landingAreaDuration);
        }

        /// <summary>
        /// Passes each whole-second tick to the view.
        /// </summary>
        private void OnTimeChange(int timeLeft)
        {
            _binder.InvokeEvent(EGameRoundLandingAreaLogicUnit.SetTimeLeft, timeLeft);
        }

        private void OnTimeComplited()
        {
            RoundInProgress = false;
        }

        public void Dispose()
        {
            _timeRoundController.Dispose();
        }
    }
}
