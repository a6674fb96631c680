/*
 * Runs the match countdown for a networked room and drives the timer display and warning beeps
 * from it. The master client stores the round start in a shared room property using network time.
 * Other clients poll that property and start their local TimeRoundController with the time still
 * left, and resuming from pause repeats that sync. Each whole-second tick from the timer raises
 * the animation and sound levels against configured thresholds, sends the seconds left to the view
 * through the binder and plays a beep. The binder, Initialize and the level setters must be in
 * place before ticks arrive. Once the round ends, by completion or GameOver, looping beeps stop
 * and CustomUpdate does nothing.
 */
using System;
using Engine.Extensions.AudioController.Interfaces;
using Engine.Extensions.ConfigsProvider.Interfaces;
using Engine.Extensions.Unity.Interfaces;
using Engine.LBV.Interfaces;
using Network.Interfaces;
using ShooterEngine.GameCore.Game.Common.GameRound.Enums;
using ShooterEngine.GameCore.Game.Common.GameRound.Interfaces;
using ShooterEngine.General.Enums;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.GameRound.Controller
{
    public class GameRoundController : IGameRoundController, ILogic<EGameRoundLogicUnit>, IApplicationPauseListener, IDisposable
    {
        public bool RoundInProgress { get; private set; }

        /// <summary>
        /// Audio clip keys passed to GetAudioSource: one-peep plays at sound level 1 and loops from
        /// level 3, and two-peep plays at level 2.
        /// </summary>
        private const string SoundPathTwoPeep = "TwoPeep";
        private const string SoundPathOnePeep = "OnePeep";

        /// <summary>
        /// Room property key holding the master's network time at round start, as a float; its
        /// presence tells the master the start was already stored.
        /// </summary>
        private const string RoomRoundStartTime = "roomRoundStartTime";

        /// <summary>
        /// Network time at or below this counts as not yet available, so the master waits before
        /// storing the start.
        /// </summary>
        private const double TimeValueAroundZero = 0.0001;
        /// <summary>
        /// Seconds a non-master client waits between attempts to read the start time property.
        /// </summary>
        private const float DelayBeforeGetNetworkTime = 2.0f;

        private readonly INetworkProperties _networkProperties;
        private readonly INetworkTimeProvider _networkTimeProvider;
        private readonly IConfigsProvider<EConfigProperty> _configsProvider;
        private readonly IAudioController _audioController;
        private readonly TimeRoundController _timeRoundController;

        /// <summary>
        /// Set once the local timer has been started from network data, so the master stores the
        /// start only once.
        /// </summary>
        private bool _isTimerInitialized;
        /// <summary>
        /// Guards the one-time write of the C4 room property.
        /// </summary>
        private bool _roomWasClosed;

        private float _timeToCloseRoom;
        private float _roundDuration;

        /// <summary>
        /// Seconds left until the next read of the start property; null when no read is pending, as
        /// on the master or after a successful sync.
        /// </summary>
        private float? _getNetworkTimeTimer;

        /// <summary>
        /// Index of the next threshold to check in _timeAnimationLevels, which is also the level
        /// last sent to the view.
        /// </summary>
        private int _currentAnimationLevel;
        private int _currentSoundsLevel;

        /// <summary>
        /// Thresholds in seconds, expected in descending order because each tick checks only the
        /// next one; null turns that feature off.
        /// </summary>
        private float[] _timeAnimationLevels;
        private float[] _timeSoundsLevels;

        private AudioSource _onePeepAudioSourse;
        private AudioSource _twoPeepAudioSourse;

        private IBinder<EGameRoundLogicUnit> _binder;

        public GameRoundController(INetworkProperties networkProperties, INetworkTimeProvider networkTimeProvider, IConfigsProvider<EConfigProperty> configsProvider,
            IAudioController audioController)
        {
            _networkProperties = networkProperties;
            _networkTimeProvider = networkTimeProvider;
            _configsProvider = configsProvider;
            _audioController = audioController;

            _timeRoundController = new TimeRoundController();
        }

        public ShooterEngine.General.Enums.EGameMode CurrentGameMode { get; private set; }

        /// <summary>
        /// Becomes false once every threshold has been passed, which also keeps the array index in
        /// range.
        /// </summary>
        private bool IsAnimationLevel => _timeAnimationLevels != null && _currentAnimationLevel < _timeAnimationLevels.Length;
        private bool IsSoundsLevel => _timeSoundsLevels != null && _currentSoundsLevel < _timeSoundsLevels.Length;

        public void BinderInitialize(IBinder<EGameRoundLogicUnit> binder)
        {
            _binder = binder;
        }

        public void Initialize(EGameMode currentGameMode)
        {
            CurrentGameMode = currentGameMode;
            RoundInProgress = true;

            // Duration and close time come from per-mode config. Any other mode gets fixed values
            // with a close time of 0, so the C4 property is written only when the timer reaches
            // zero.
            if (CurrentGameMode == EGameMode.Deathmatch)
            {
                _roundDuration = _configsProvider.GetFloatValue(EConfigProperty.RoomRoundDurationDeathmatch);
                _timeToCloseRoom = _configsProvider.GetFloatValue(EConfigProperty.RoomTimeToCloseDeatmatch);
            }
            else if (CurrentGameMode == EGameMode.Survival)
            {
                _roundDuration = _configsProvider.GetFloatValue(EConfigProperty.RoomRoundDurationSurvival);
                _timeToCloseRoom = _configsProvider.GetFloatValue(EConfigProperty.RoomTimeToCloseSurvival);
            }
            else
            {
                _roundDuration = 999999;
                _timeToCloseRoom = 0;
            }

            // Audio sources are borrowed from the 2D audio controller here and handed back in
            // Dispose.
            _onePeepAudioSourse = _audioController.AudioController2D.GetAudioSource(SoundPathOnePeep, 1);
            _twoPeepAudioSourse = _audioController.AudioController2D.GetAudioSource(SoundPathTwoPeep, 1);

            _timeRoundController.OnTimeChange += OnTimeChange;
            _timeRoundController.OnTimeComplited += OnTimeComplited;

            // Only non-master clients schedule a read of the master's start time; the master
            // starts its timer from CustomUpdate.
            if (!_networkProperties.LocalPlayerIsMaster)
                _getNetworkTimeTimer = DelayBeforeGetNetworkTime;
        }

        /// <summary>
        /// Elapsed round seconds, computed as duration minus time left; before any timer start
        /// CurrentTime is 0, so this returns the full duration.
        /// </summary>
        public float GetTimePassed()
        {
            return _roundDuration - _timeRoundController.CurrentTime;
        }

        /// <summary>
        /// Extra listeners run on completion along with OnTimeComplited; disposing the timer
        /// removes them.
        /// </summary>
        public void AddOnComplete(Action action)
        {
            _timeRoundController.OnTimeComplited += action;
        }

        public void GameOver()
        {
            RoundInProgress = false;
            SoundsStop();
        }

        #region Configure

        public void SetTimeAnimationLevels(params float[] timeAnimationLevels)
        {
            _timeAnimationLevels = timeAnimationLevels;
        }

        public void SetTimeSoundsLevels(params float[] timeSoundsLevels)
        {
            _timeSoundsLevels = timeSoundsLevels;
        }
        #endregion

        #region Updates

        /// <summary>
        /// Per-frame step in this order: master start stamp, timer advance, room close, then the
        /// non-master sync poll.
        /// </summary>
        public void CustomUpdate(float deltaTime)
        {
            if (!RoundInProgress)
                return;

            // The master stores the start only when network time is valid and no start value
            // exists, so an existing value is never overwritten.
            if (!_isTimerInitialized && _networkProperties.LocalPlayerIsMaster && _networkTimeProvider.NetworkTime > TimeValueAroundZero &&
                _networkProperties.GetProperty(RoomRoundStartTime) == null)
            {
                MasterSetTimePropertyAndStartTimer();
            }

            if (_timeRoundController.Enable)
            {
                _timeRoundController.CustomUpdate(deltaTime);

                // When the time left drops to the close threshold, the master writes the C4 room
                // property once; with a 30 s threshold this happens on the first frame at or below
                // 30 s.
                if (_networkProperties.LocalPlayerIsMaster && !_roomWasClosed && _timeRoundController.CurrentTime <= _timeToCloseRoom)
                {
                    _networkProperties.SetProperty("C4", "TRUE");
                    _roomWasClosed = true;
                }
            }

            // Non-master sync counts down the delay and then reads the start time; if it is not
            // set yet, the 2-second delay is rearmed and the read is tried again.
            if (_getNetworkTimeTimer != null)
            {
                _getNetworkTimeTimer -= deltaTime;

                if (_getNetworkTimeTimer <= 0)
                {
                    object property = _networkProperties.GetProperty(RoomRoundStartTime);

                    if (property != null)
                    {
                        // The property is unboxed directly as a float, matching the type the
                        // master writes.
                        UpdateTimerValue((float) property);

                        _isTimerInitialized = true;
                        _getNetworkTimeTimer = null;
                    }
                    else
                        _getNetworkTimeTimer = DelayBeforeGetNetworkTime;
                }
            }
        }

        /// <summary>
        /// On resume, the time left is recomputed from the stored start so that time spent paused
        /// is counted.
        /// </summary>
        public void OnApplicationPause(bool pauseStatus)
        {
            if (RoundInProgress && _timeRoundController.Enable && !pauseStatus)
            {
                object property = _networkProperties.GetProperty(RoomRoundStartTime);
                UpdateTimerValue((float) property);
            }
        }

        private void UpdateTimerValue(float startNetworkTime)
        {
            // Example: duration 300, start 1000 and network time now 1012 give 12 s passed, so the
            // timer starts at 288; a negative result clamps to 0 and ends the round at once.
            float timePassed = (float) _networkTimeProvider.NetworkTime - startNetworkTime;
            _timeRoundController.Start(_roundDuration - timePassed);
        }

        private void MasterSetTimePropertyAndStartTimer()
        {
            _isTimerInitialized = true;

            // The start time is published before the local timer starts with the full duration;
            // SetTimer resets instead of starting when the duration is not positive.
            _networkProperties.SetProperty(RoomRoundStartTime, (float) _networkTimeProvider.NetworkTime);
            _timeRoundController.SetTimer(_roundDuration);
        }
        #endregion

        #region Sounds
        /// <summary>
        /// Plays the beep for the current sound level on every whole-second tick: level 1 plays the
        /// one-peep clip, level 2 the two-peep clip, and level 3 or higher switches one-peep to
        /// looping. Does nothing if either source is missing.
        /// </summary>
        private void PlaySound()
        {
            if (_onePeepAudioSourse == null || _twoPeepAudioSourse == null)
                return;

            if (_currentSoundsLevel > 2)
            {
                // The loop flag also marks the loop as started, so later ticks do not restart the
                // looping clip.
                if (!_onePeepAudioSourse.loop)
                {
                    _onePeepAudioSourse.loop = true;
                    _onePeepAudioSourse.Play();
                }
            }
            else if (_currentSoundsLevel > 1)
            {
                _twoPeepAudioSourse.Play();
            }
            else if (_currentSoundsLevel > 0)
            {
                _onePeepAudioSourse.Play();
            }
        }

        /// <summary>
        /// Ends looping beeps by clearing the loop flags; Stop is not called on either source.
        /// </summary>
        private void SoundsStop()
        {
            if (_onePeepAudioSourse == null || _twoPeepAudioSourse == null)
                return;

            if (_onePeepAudioSourse.loop)
                _onePeepAudioSourse.loop = false;

            if (_twoPeepAudioSourse.loop)
                _twoPeepAudioSourse.loop = false;
        }
        #endregion

        #region ITimeRoundController Implementation
        /// <summary>
        /// Called for each new whole second. With sound thresholds 30, 10 and 5, the level becomes
        /// 1 at 30, 2 at 10 and 3 at 5. Each tick raises each level by at most one step.
        /// </summary>
        private void OnTimeChange(int timeLeft)
        {
            if (IsAnimationLevel && timeLeft <= _timeAnimationLevels[_currentAnimationLevel])
            {
                // The pre-increment sends the new level: crossing the first threshold sends 1,
                // which GameTimeView treats as the pulse, and the second sends 2, which adds
                // jitter.
                _binder.InvokeEvent(EGameRoundLogicUnit.SetAnimationLevel, ++_currentAnimationLevel);
            }

            if (IsSoundsLevel && timeLeft <= _timeSoundsLevels[_currentSoundsLevel])
            {
                _currentSoundsLevel++;
            }

            _binder.InvokeEvent(EGameRoundLogicUnit.SetTimeLeft, timeLeft);
            PlaySound();
        }

        private void OnTimeComplited()
        {
            RoundInProgress = false;
            SoundsStop();
        }
        #endregion

        #region Dispose

        /// <summary>
        /// Returns the borrowed audio sources and clears all timer listeners, including those added
        /// through AddOnComplete.
        /// </summary>
        public void Dispose()
        {
            if (_onePeepAudioSourse != null)
                _audioController.AudioController2D.ReturnAudioSource(_onePeepAudioSourse);

            if (_twoPeepAudioSourse != null)
                _audioController.AudioController2D.ReturnAudioSource(_twoPeepAudioSourse);

            _timeRoundController.Dispose();
        }
        #endregion
    }
}
