/*
 * Logic side of a bot avatar: it sends commands to the view through a binder and copies the view's
 * per-frame reports of position, rotation, velocity and move direction into the character model.
 * Position, rotation, velocity and visibility setters update the model first and then notify the
 * view; the other commands only notify the view. It also runs a looping run sound, fetched lazily
 * from the 3D audio controller, parented to the view, and played while reported velocity is
 * non-zero and the character is alive. BinderInitialize must come before any other call, since
 * every command uses the binder.
 */
using System;
using System.Collections.Generic;
using Engine.Extensions.AudioController.Interfaces;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Avatars.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Avatars.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Characters.Bots.Avatars.Controllers
{
    public class BotAvatarController : IBotAvatarController
    {
        /// <summary>
        /// Holds the last requested agent state, even on non-local instances where the request is
        /// not forwarded; it starts as true.
        /// </summary>
        public bool NavMeshAgentState { get; private set; } = true;

        private const float JumpForce = 5;
        private const float MinMoveSpeedForRun = 0.2f;
        private const string RunSoundPath = "Run";
        private readonly ICharacterModel _characterModel;
        private readonly IAudioController _audioController;
        private readonly Func<bool> _getIsLocalFunc;
        private bool _audioRunState;
        private bool _audioLoadFail;
        private AudioSource _audioSourceRun;
        private IBinder<EBotAvatarControllerLogicUnit> _binder;

        /// <summary>
        /// Loads the source on first access; it stays null after a failed load.
        /// </summary>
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

        public BotAvatarController(ICharacterModel characterModel, IAudioController audioController, Func<bool> getIsLocalFunc)
        {
            _characterModel = characterModel;
            _audioController = audioController;
            _getIsLocalFunc = getIsLocalFunc;
        }

        public void BinderInitialize(IBinder<EBotAvatarControllerLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerVector3(EBotAvatarControllerLogicUnit.SetPositionFromView, position =>
            {
                _characterModel.SetPosition(position);
                _characterModel.SetViewPosition(position);
            });

            _binder.AddListenerVector3(EBotAvatarControllerLogicUnit.SetRotationFromView, _characterModel.SetRotation);

            _binder.AddListenerVector3(EBotAvatarControllerLogicUnit.SetVelocityFromView, velocity =>
            {
                // A normalized vector has squared length 1, or 0 for a zero vector, so the 0.2
                // threshold only separates moving from still. For example, (0.01, 0, 0) normalizes
                // to (1, 0, 0) and starts the run sound.
                SetAudioRun(velocity.normalized.sqrMagnitude > MinMoveSpeedForRun && _characterModel.IsLive);
                _characterModel.SetVelocity(velocity);
            });

            _binder.AddListenerVector3(EBotAvatarControllerLogicUnit.SetMoveDirectionFromView, direction =>
            {
                // Drops height, normalizes the XZ part and scales it to length 2. For example, (3,
                // 0, 4) becomes (1.2, 1.6), and a zero vector stays zero.
                var moveDirection = new Vector2(direction.x, direction.z).normalized * 2;
                _characterModel.SetMoveDirection(moveDirection);
            });
        }

        public void Jump()
        {
            // The force arrives at the view boxed as a float, which is the type the view casts it
            // to.
            _binder.InvokeEvent(EBotAvatarControllerLogicUnit.TryJump, JumpForce);
        }

        public void SetPosition(Vector3 position)
        {
            _characterModel.SetPosition(position);
            _characterModel.SetViewPosition(position);
            _binder.InvokeEvent(EBotAvatarControllerLogicUnit.SetPosition, position);
        }

        public void SetRotation(Vector3 rotation)
        {
            _characterModel.SetRotation(rotation);
            _binder.InvokeEvent(EBotAvatarControllerLogicUnit.SetRotation, rotation);
        }

        public void SetVelocity(Vector3 velocity)
        {
            _characterModel.SetVelocity(velocity);
            _binder.InvokeEvent(EBotAvatarControllerLogicUnit.SetVelocity, velocity);
        }

        public void SetCollisionState(bool collisionState)
        {
            _binder.InvokeEvent(EBotAvatarControllerLogicUnit.SetCollisionState, collisionState);
        }

        public void SetNavMeshAgentState(bool navMeshAgentState)
        {
            NavMeshAgentState = navMeshAgentState;
            
            // Only the instance that reports itself local toggles the view's agent.
            if (_getIsLocalFunc.Invoke())
            {
                _binder.InvokeEvent(EBotAvatarControllerLogicUnit.SetNavMeshAgentState, navMeshAgentState);
            }
        }

        private void SetAudioRun(bool state)
        {
            // Reacts only to changes, so Play and Stop are not called again every frame.
            if (_audioRunState == state)
            {
                return;
            }

            _audioRunState = state;

            if (_audioRunState)
            {
                // When the sound failed to load, the getter returns null and nothing plays.
                AudioSourceRun?.Play();
            }
            else
            {
                AudioSourceRun?.Stop();
            }
        }

        public void SetVisible(bool visible)
        {
            _characterModel.SetVisible(visible);
            _binder.InvokeEvent(EBotAvatarControllerLogicUnit.SetVisible, visible);
        }

        public void SetFlashing(float flashingTime)
        {
            _binder.InvokeEvent(EBotAvatarControllerLogicUnit.SetFlashing, flashingTime);
        }

        public void SetTargetPosition(Vector3 position)
        {
            _binder.InvokeEvent(EBotAvatarControllerLogicUnit.SetMoveTargetPosition, position);
        }

        public void SetIntepolatePosition(Vector3? position, float speed)
        {
            // Target and speed are packed into one KeyValuePair because the object channel carries
            // a single payload; a null position cancels interpolation in the view.
            var dataObject = new KeyValuePair<Vector3?, float>(position, speed);
            _binder.InvokeEvent(EBotAvatarControllerLogicUnit.SetInterpolatePosition, dataObject);
        }

        public void SetMoveState(bool state)
        {
            _binder.InvokeEvent(EBotAvatarControllerLogicUnit.SetMoveState, state);
        }

        public void SetWalkAudioState(bool state)
        {
            // Only switching off has an effect; switching on is left to the velocity reports.
            if (!state)
            {
                SetAudioRun(false);
            }
        }

        private void InitAudioSource()
        {
            // Loading is tried on each access until one attempt returns null, and is never retried
            // after that.
            if (!_audioLoadFail)
            {
                _audioSourceRun = _audioController.AudioController3D.GetAudioSource(RunSoundPath);

                if (_audioSourceRun != null)
                {
                    _audioSourceRun.loop = true;
                    // The view parents the source at the avatar's origin so the 3D sound follows
                    // the bot.
                    _binder.InvokeEvent(EBotAvatarControllerLogicUnit.SetAudioSource, _audioSourceRun);
                }

                _audioLoadFail = _audioSourceRun is null;
            }
        }

        public void Destroy()
        {
            // The source goes back to the audio controller before the view is destroyed.
            if (_audioSourceRun != null)
            {
                _audioController?.AudioController3D.ReturnAudioSource(_audioSourceRun);
            }

            // The view destroys its GameObject and disposes the binder there, so no further calls
            // should go through this controller.
            _binder.InvokeEvent(EBotAvatarControllerLogicUnit.Destroy, null);
        }
    }
}
