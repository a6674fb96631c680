/*
 * Flies one airplane in a straight line from a start spawn point past an end point, and pushes
 * position, direction, audio and teardown commands to its bound view through binder events.
 * BinderInitialize must run first, because it registers the listeners through which the view
 * answers requests. Initialize then asks the view for its camera parent, starts the airplane sound
 * and calls Start. After Start registers the object with the event mediator, CustomUpdate
 * recomputes the position from elapsed game time until the flight time runs out. Stop then
 * releases the audio, destroys the view and unregisters.
 */
using System;
using ShooterEngine.GameCore.Game.Survival.Landing.Airplane.Enums;
using ShooterEngine.GameCore.Game.Survival.Landing.Airplane.Interfaces;
using Engine.Extensions.AudioController.Interfaces;
using Engine.Extensions.Unity.Interfaces;
using Engine.Extensions.Unity.UnityEventMediator.Interfaces;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.GameRound.Interfaces;
using ShooterEngine.GameCore.Game.Common.GameTimeProvider;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Survival.Landing.Airplane.Implementations
{
    public class AirplaneController : IAirplaneController
    {
        public event Action<bool> OnJumpArea;

        private const string AirplaneSoundName = "Airplane";
        private const float MoveSpeed = 15f;
        /// <summary>
        /// This is the number of extra seconds the airplane keeps flying past the end point before
        /// it is destroyed. Start adds it to the travel time.
        /// </summary>
        private const float TimeToDestroyAfterDestination = 5f;

        public Vector3 Position { get; private set; }
        public Transform CameraTransformParent { get; private set; }
        public IAirplaneCameraController AirplaneCameraController { get; private set; }

        private readonly IAudioController _audioController;
        private readonly IGameRoundController _gameRoundController;
        private readonly IGameTimeProvider _gameTimeProvider;
        private readonly IUnityEventMediator _unityEventMediator;

        /// <summary>
        /// Tracks mediator registration so that Dispose unregisters at most once, whether it is
        /// reached through Stop or called from outside.
        /// </summary>
        private bool _registerMediater;
        private bool _inFlight;
        /// <summary>
        /// Holds the flight duration in seconds measured from _timeStart, not an absolute game
        /// time. CustomUpdate compares elapsed time against it.
        /// </summary>
        private float _timeFinish;
        private float _timeStart;
        private Vector3 _startPosition;
        private Vector3 _forward;
        private AudioSource _audioSource;
        private SpawnPointInfo _jumpPoint;
        private IBinder<EAirplaneControllerLogicUnit> _binder;

        public AirplaneController(IAudioController audioController,
            IGameRoundController gameRoundController,
            IGameTimeProvider gameTimeProvider, 
            IUnityEventMediator unityEventMediator)
        {
            _audioController = audioController;
            _gameRoundController = gameRoundController;
            _gameTimeProvider = gameTimeProvider;
            _unityEventMediator = unityEventMediator;
        }

        public void BinderInitialize(IBinder<EAirplaneControllerLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EAirplaneControllerLogicUnit.JumpAreaChanged, JumpAreaChanged);
            _binder.AddListenerObject(EAirplaneControllerLogicUnit.OnReturnAudioSource, OnReturnAudioSource);
            // The view answers requests by raising these events, and the values are stored here.
            // GetJumpPoint reads _jumpPoint straight after raising its request, so it returns
            // whatever was last stored. A value of another type becomes null through the as cast.
            _binder.AddListenerObject(EAirplaneControllerLogicUnit.SetJumpPointFromView, someObject => { _jumpPoint = someObject as SpawnPointInfo; });
            _binder.AddListenerObject(EAirplaneControllerLogicUnit.SetCameraParentFromView, someObject => { CameraTransformParent = someObject as Transform; });
        }

        public void Initialize(SpawnPointInfo startPoint, SpawnPointInfo endPoint)
        {
            // Asks the view for its camera parent. The answer arrives through
            // SetCameraParentFromView and is stored in CameraTransformParent.
            _binder.InvokeEvent(EAirplaneControllerLogicUnit.GetCameraParent, null);
            
            _audioSource = _audioController.AudioController3D.GetAudioSource(AirplaneSoundName);
            // If no audio source is obtained, the airplane flies without sound and
            // OnReturnAudioSource later has nothing to hand back.
            if (_audioSource != null)
            {
                _audioSource.Play(); 
                _binder.InvokeEvent(EAirplaneControllerLogicUnit.SetAudioSource, _audioSource);
            }

            Start(startPoint, endPoint);
        }

        public void JumpAreaChanged(object someObject)
        {
            // Outside an active round the change is dropped, so subscribers see jump-area toggles
            // only while a round is running.
            if (_gameRoundController.RoundInProgress)
            {
                var newState = (bool)someObject;
                OnJumpArea?.Invoke(newState);
            }
        }

        public SpawnPointInfo GetJumpPoint()
        {
            _binder.InvokeEvent(EAirplaneControllerLogicUnit.GetJumpPoint, null);
            return _jumpPoint;
        }

        public void SetAirplaneCameraController(IAirplaneCameraController airplaneCameraController)
        {
            AirplaneCameraController = airplaneCameraController;
        }

        private void OnReturnAudioSource(object someObject)
        {
            if (_audioSource != null)
            {
                _audioController.AudioController3D.ReturnAudioSource(_audioSource);
            }
        }

        private void Start(SpawnPointInfo startPoint, SpawnPointInfo endPoint)
        {
            _startPosition = startPoint.Position;
            var way = endPoint.Position - _startPosition;
            var distance = way.magnitude;
            var forward = way / distance;

            Position = _startPosition;
            _forward = forward;

            _timeStart = _gameTimeProvider.GameTime;
            // Example: for points 300 units apart, travel takes 300 / 15 = 20 s, and adding 5 s
            // gives 25 s. The flight ends after 25 s, having covered 375 units, 75 past the end
            // point.
            _timeFinish = distance / MoveSpeed + TimeToDestroyAfterDestination;

            _binder.InvokeEvent(EAirplaneControllerLogicUnit.SetPosition, Position);
            _binder.InvokeEvent(EAirplaneControllerLogicUnit.SetForward, _forward);
            // Registers with the event mediator. _registerMediater records this so that Dispose
            // can undo it.
            _unityEventMediator.Register(this);
            _registerMediater = true;

            _inFlight = true;
        }

        public void CustomUpdate(float deltaTime)
        {
            if (_inFlight)
            {
                // Position is derived from elapsed game time rather than summed frame deltas, so
                // it depends only on time since Start.
                var progress = _gameTimeProvider.GameTime - _timeStart;

                Position = _startPosition + _forward * progress * MoveSpeed;

                _binder.InvokeEvent(EAirplaneControllerLogicUnit.SetPosition, Position);

                // progress is the elapsed time in seconds, compared with the duration computed in
                // Start.
                if (progress > _timeFinish)
                {
                    Stop();
                }
            }
        }

        private void Stop()
        {
            _inFlight = false;
            
            // The view receives ReturnAudioSource. The OnReturnAudioSource listener is where the
            // source is actually handed back to AudioController3D. Teardown of the view and the
            // unregistration follow.
            _binder.InvokeEvent(EAirplaneControllerLogicUnit.ReturnAudioSource, null);
            _binder.InvokeEvent(EAirplaneControllerLogicUnit.DestroyAirplane, null);
            
            Dispose();
        }

        /// <summary>
        /// Undoes only the mediator registration. The flag makes repeated calls do nothing.
        /// </summary>
        public void Dispose()
        {
            if (_registerMediater)
            {
                _unityEventMediator.UnRegister(this);
                _registerMediater = false;
            }
        }
    }
}
