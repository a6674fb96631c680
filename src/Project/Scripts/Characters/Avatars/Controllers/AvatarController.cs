/*
 * Connects a character model to its view through a binder keyed by avatar logic units. Input calls
 * such as move, aim, jump, rotation and visibility go out as binder events, and view events for
 * position, velocity and jump result are written back into the model. The constructor subscribes
 * to the model's position change, and every forwarding method uses `_binder`, so
 * `BinderInitialize` must run before the model moves or any of these calls is made. Jump and run
 * audio sources are fetched lazily on first use and handed back to the audio controller in
 * `Dispose`.
 */
using System;
using System.Collections.Generic;
using Engine.Extensions.AudioController.Interfaces;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Characters.Bots.TargetLock.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.Characters.Avatars.Controllers
{
    public class AvatarController: IAvatarController, ILogic<EAvatarLogicUnit>, IHaveLockTarget, IDisposable
    {
        /// <summary>
        /// Sent as the payload of every `TryJump` event.
        /// </summary>
        private const float JumpForce = 4.5f;
        /// <summary>
        /// Compared with a squared magnitude, so the run sound starts above a speed of about 0.45
        /// (0.45² ≈ 0.2).
        /// </summary>
        private const float MinMoveSpeedForRun = 0.2f;
        private const string JumpSoundPath = "Jump";
        private const string RunSoundPath = "Run";

        private readonly bool _isLocal;
        private readonly ICharacterModel _characterModel;
        private readonly IAudioController _audioController;
        /// <summary>
        /// Callbacks queued by `Jump`. All of them are either run or dropped when the view answers
        /// through `Jumped`.
        /// </summary>
        private readonly List<Action> _onJumpedCallbacks;

        private AudioSource _audioSourceJump;
        private AudioSource _audioSourceRun;
        /// <summary>
        /// Last state passed to `SetAudioRun`. It is kept so the looping run clip is not restarted
        /// or stopped again on every velocity update.
        /// </summary>
        private bool _audioState;
        /// <summary>
        /// Set once either source fails to load. Later `InitAudioSource` calls then do nothing, so
        /// a source that failed stays null and its getter returns null.
        /// </summary>
        private bool _audioLoadFail;

        /// <summary>
        /// Skew subtracted from horizontal input in proportion to forward input; zero means no
        /// correction.
        /// </summary>
        private float _directionCalibration;
        /// <summary>
        /// Starts true, so run audio follows movement until `SetWalkAudioState(false)`.
        /// </summary>
        private bool _walkAudioState = true;
        /// <summary>
        /// While non-null, aim input is dropped.
        /// </summary>
        private ILockTarget _lockTarget;

        private IBinder<EAvatarLogicUnit> _binder;

        public AvatarController(ICharacterModel characterModel, IAudioController audioController, 
            bool isLocal)
        {
            _isLocal = isLocal;
            _onJumpedCallbacks  = new List<Action>();
            _characterModel     = characterModel;
            _audioController    = audioController;
            _characterModel.OnChangePosition += SetPosition;
        }

        /// <summary>
        /// Both getters load both sources on first access. Loading raises a binder event, so
        /// `BinderInitialize` must already have run.
        /// </summary>
        private AudioSource AudioSourceJump
        {
            get
            {
                if (_audioSourceJump == null)
                {
                    InitAudioSource();
                }

                return _audioSourceJump;
            }
        }

        private AudioSource AudioSourceRun
        {
            get
            {
                if (_audioSourceRun == null)
                {
                    InitAudioSource();
                }

                return _audioSourceRun;
            }
        }

        /// <summary>
        /// Look point and rotation from the view go straight into the model; the other events pass
        /// through handlers that add local/remote logic.
        /// </summary>
        public void BinderInitialize(IBinder<EAvatarLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EAvatarLogicUnit.Jumped, Jumped);
            _binder.AddListenerVector3(EAvatarLogicUnit.SetLookPoint, _characterModel.SetLookPoint);
            _binder.AddListenerVector3(EAvatarLogicUnit.SetPositionFromView, SetPositionFromView);
            _binder.AddListenerVector3(EAvatarLogicUnit.SetRotation, _characterModel.SetRotation);
            _binder.AddListenerVector3(EAvatarLogicUnit.SetVelocity, SetVelocityFromView);
        }
        
        public void SetMoveUpdateState(bool state)
        {
            _binder.InvokeEvent(EAvatarLogicUnit.SetMoveUpdateState, state);
        }

        /// <summary>
        /// The callback stays queued until the view reports the jump result. Several calls made
        /// before that reply all run together on success.
        /// </summary>
        public void Jump(Action onJumped)
        {
            _onJumpedCallbacks.Add(onJumped);
            _binder.InvokeEvent(EAvatarLogicUnit.TryJump, JumpForce);
        }

        /// <summary>
        /// Expects a boxed bool from the view. The queue is cleared on both outcomes, so callbacks
        /// of a failed jump are discarded and never run later.
        /// </summary>
        private void Jumped(object someObject)
        {
            if((bool)someObject)
            {
                foreach (var onJumped in _onJumpedCallbacks)
                {
                    onJumped?.Invoke();
                }

                if (_isLocal)
                {
                    AudioSourceJump?.Play();
                }
            }
            _onJumpedCallbacks.Clear();
        }

        public void SetDirectionCalibrationValue(float value)
        {
            _directionCalibration = value;
        }
        
        public void InputMoveAxis(Vector2 direction)
        {
            var moveSpeed = _characterModel.MoveSpeed * _characterModel.MoveSpeedFactor;
            // Example: direction (1, 1), calibration 0.2, speed 5 × factor 1 gives (1 − 0.2, 1) ×
            // 5 = (4, 5).
            var axis = new Vector2(direction.x - _directionCalibration*direction.y, direction.y) * moveSpeed;
            _binder.InvokeEvent(EAvatarLogicUnit.SetMoveAxisDirection, axis);
        }

        /// <summary>
        /// A local avatar takes its velocity from the view and bases run audio on it. A remote one
        /// leaves velocity alone and uses the model's `MoveDirection` for the audio check.
        /// </summary>
        private void SetVelocityFromView(Vector3 velocity)
        {
            if (_isLocal)
            {
                _characterModel.SetVelocity(velocity);
                if (_walkAudioState)
                {
                    SetAudioRun(velocity.sqrMagnitude>MinMoveSpeedForRun);
                }
            }
            else
            {
                if (_walkAudioState)
                {
                    SetAudioRun(_characterModel.MoveDirection.sqrMagnitude>MinMoveSpeedForRun);
                }
            }
        }

        private void SetAudioRun(bool state)
        {
            if (_audioState==state)
            {
                return;
            }
            
            _audioState = state;
            if (_audioState)
            {
                AudioSourceRun?.Play();
            }
            else
            {
                AudioSourceRun?.Stop();
            }
        }

        public void InputAimAxis(Vector2 direction)
        {
            if (_lockTarget==null)
            {
                _binder.InvokeEvent(EAvatarLogicUnit.SetAimDirection, direction);
            }
        }

        public void SetLockTarget(ILockTarget lockTarget)
        {
            _lockTarget = lockTarget;
        }

        private void SetPosition(Vector3 position)
        {
            _binder.InvokeEvent(EAvatarLogicUnit.SetPosition, position);
        }

        private void SetPositionFromView(Vector3 position)
        {
            if (_isLocal)
            {
                _characterModel.SetPosition(position, false);
            }
            
            _characterModel.SetViewPosition(position);
        }

        public void SetRotation(Vector3 rotation)
        {
            _characterModel.SetRotation(rotation);
            _binder.InvokeEvent(EAvatarLogicUnit.SetRotation, rotation);
        }

        public void SetCollisionState(bool collisionState)
        {
            _binder.InvokeEvent(EAvatarLogicUnit.SetCollisionState, collisionState);
        }
        
        public void SetVisible(bool state)
        {
            _characterModel.SetVisible(state);
            _binder.InvokeEvent(EAvatarLogicUnit.SetVisible, state);
        }
        
        public void SetFlashing(float flashingTime)
        {
            _binder.InvokeEvent(EAvatarLogicUnit.SetFlashing, flashingTime);
        }

        /// <summary>
        /// Disabling stops the run sound at once. Enabling only lets the next velocity update
        /// decide whether it plays.
        /// </summary>
        public void SetWalkAudioState(bool state)
        {
            _walkAudioState = state;
            if (!state)
            {
                SetAudioRun(state);
            }
        }

        /// <summary>
        /// The jump source comes from the 2D controller and the run source from the 3D one. The run
        /// source is set to loop and passed to the view through the binder.
        /// </summary>
        private void InitAudioSource()
        {
            if(!_audioLoadFail)
            {
                _audioSourceJump = _audioController.AudioController2D.GetAudioSource(JumpSoundPath, 1f);
                _audioSourceRun = _audioController.AudioController3D.GetAudioSource(RunSoundPath);
                if (_audioSourceRun != null)
                {
                    _audioSourceRun.loop = true;
                    _binder.InvokeEvent(EAvatarLogicUnit.SetAudioSource, _audioSourceRun);
                }
                _audioLoadFail = _audioSourceJump == null || _audioSourceRun == null;
            }
        }
        
        /// <summary>
        /// Returns each loaded source to the controller it came from and unsubscribes from the
        /// model so no position events reach a disposed controller.
        /// </summary>
        public void Dispose()
        {
            if (_audioSourceJump != null)
            {
                _audioController?.AudioController2D.ReturnAudioSource(_audioSourceJump);
            }
            if (_audioSourceRun != null)
            {
                _audioController?.AudioController3D.ReturnAudioSource(_audioSourceRun);
            }

            _onJumpedCallbacks.Clear();
            _characterModel.OnChangePosition -= SetPosition;
        }
    }
}
