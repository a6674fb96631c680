/*
 * Forwards an avatar's animation requests to a binder as events keyed by
 * EAvatarAnimationLogicUnit, and each frame smooths the character's look point and move direction
 * before sending them. BinderInitialize must be called first, because every method except
 * SetMoveDirectionUpdateState calls _binder and the constructor leaves it unset.
 */
using Engine.LBV.Interfaces;
using Engine.Extensions.Unity.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.Characters.Avatars.Controllers
{
    public class AvatarAnimationController : IAvatarAnimationController
    {
        /// <summary>
        /// Lerp factor is deltaTime * 10: at 60 fps t ≈ 0.167, so each frame closes about a sixth
        /// of the remaining gap; at deltaTime ≥ 0.1 Lerp clamps t to 1 and the value snaps to its
        /// target.
        /// </summary>
        private const float LerpSpeed = 10.0f;

        private readonly ICharacterModel _characterModel;
        private IBinder<EAvatarAnimationLogicUnit> _binder;

        private Vector2 _moveDirection;
        private Vector3 _lookPoint;
        /// <summary>
        /// When false, the move direction keeps its last smoothed value and is not sent.
        /// </summary>
        private bool _updateMoveDirection = true;

        public AvatarAnimationController(ICharacterModel characterModel)
        {
            _characterModel = characterModel;
        }

        public void BinderInitialize(IBinder<EAvatarAnimationLogicUnit> binder)
        {
            _binder = binder;
        }

        public void OnWeaponChange()
        {
            _binder.InvokeEvent(EAvatarAnimationLogicUnit.OnWeaponChange);
        }

        public void PlayAnimation(EAnimationType animationType)
        {
            _binder.InvokeEvent(EAvatarAnimationLogicUnit.PlayAnimation, animationType);
        }
        
        public void SetAnimationState(EAnimationType animationType, bool value)
        {
            // The animation type and its flag travel as a single KeyValuePair payload.
            var iteratedParam = new System.Collections.Generic.KeyValuePair<EAnimationType, bool>(animationType, value);
            _binder.InvokeEvent(EAvatarAnimationLogicUnit.SetAnimationState, iteratedParam);
        }

        public void SetMoveDirectionUpdateState(bool state)
        {
            _updateMoveDirection = state;
        }

        public void CustomUpdate(float deltaTime)
        {
            // For a dead character nothing is smoothed or sent, so the animator keeps the last
            // values.
            if (!_characterModel.IsLive) return;
            
            // _lookPoint starts at the zero vector, so the first frames ease from the origin
            // toward the model's look point.
            _lookPoint = Vector3.Lerp(_lookPoint, _characterModel.LookPoint, deltaTime * LerpSpeed);
            _binder.InvokeEvent(EAvatarAnimationLogicUnit.SetLookPoint, _lookPoint);

            if (_updateMoveDirection)
            {
                _moveDirection = Vector2.Lerp(_moveDirection, _characterModel.MoveDirection, deltaTime * LerpSpeed);
                _binder.InvokeEvent(EAvatarAnimationLogicUnit.SetMoveDirection, _moveDirection);
            }
        }
    }
}
