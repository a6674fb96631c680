/*
 * Drives a humanoid Animator from binder events. The move direction feeds two blend parameters
 * every frame, and animation states and triggers set Animator parameters named after the
 * `EAnimationType` value. The look point and the current weapon's hand points drive IK each IK
 * pass. `Awake` caches the Animator, `AvatarTransformPoints` and both hand bones, so those
 * components must be on the same GameObject.
 */
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Characters.Enums;
using GameCore.Game.Common.Inventory.Weapons.Components;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Views;
using UnityEngine;

namespace GameCore.Game.Common.Characters.Avatars.Views
{
    public class AvatarAnimationView : MonoBehaviour, IView<EAvatarAnimationLogicUnit>
    {
        /// <summary>
        /// Animator parameter names; they must match the controller asset exactly.
        /// </summary>
        private const string DirectionName = "Direction (VelX)";
        private const string VelocityName = "Speed (VelY)";
        /// <summary>
        /// Lerp rate per second. At 60 fps, 15/60 = 0.25 of the remaining gap is closed each frame.
        /// </summary>
        private const float VelocityLerpValue = 15f;
        /// <summary>
        /// Upper-body layer. Its weight is set to 1 or 0 by the `ArmedRifle` state and forced to 0
        /// on `Die`.
        /// </summary>
        private const int UpperLayerIndex = 1;
        
        private float _velocityValue;
        private Vector2 _direction;
        private Vector3 _lookPoint;
        
        private Animator _animator;
        private Transform _leftHandTransform;
        private Transform _rightHandTransform;

        private WeaponHandPoints _weaponHandPoints;
        private AvatarTransformPoints _avatarTransformPoints;

        private IBinder<EAvatarAnimationLogicUnit> _binder;

        private void Awake()
        {
            _animator = GetComponent<Animator>();
            _avatarTransformPoints = GetComponent<AvatarTransformPoints>();

            _leftHandTransform = _animator.GetBoneTransform(HumanBodyBones.LeftHand);
            _rightHandTransform = _animator.GetBoneTransform(HumanBodyBones.RightHand);
        }

        public void BinderInitialize(IBinder<EAvatarAnimationLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EAvatarAnimationLogicUnit.PlayAnimation, PlayAnimation);
            _binder.AddListenerVector2(EAvatarAnimationLogicUnit.SetMoveDirection, SetMoveDirection);
            _binder.AddListenerVector3(EAvatarAnimationLogicUnit.SetLookPoint, SetLookPoint);
            _binder.AddListenerObject(EAvatarAnimationLogicUnit.SetAnimationState, SetAnimationState);
            _binder.AddListenerObject(EAvatarAnimationLogicUnit.OnWeaponChange, OnWeaponChange);
        }

        /// <summary>
        /// Looks for hand points under the first-person weapon pivot first, then the third-person
        /// one. If neither has any, the field stays null and hand IK is skipped.
        /// </summary>
        private void OnWeaponChange(object someObject)
        {
            _weaponHandPoints = _avatarTransformPoints
                .GetTransformByKey(ETransformPointKeys.FirstPersonWeaponPivot.ToString())
                .GetComponentInChildren<WeaponHandPoints>();
            if (_weaponHandPoints == null)
            {
                _weaponHandPoints = _avatarTransformPoints
                    .GetTransformByKey(ETransformPointKeys.ThirdPersonWeaponPivot.ToString())
                    .GetComponentInChildren<WeaponHandPoints>();
            }
        }

        private void SetLookPoint(Vector3 lookPoint)
        {
            _lookPoint = lookPoint;
        }

        /// <summary>
        /// Look-at uses full overall weight, 0.3 body, full head, no eyes and no clamping. Hands
        /// are pinned only while weapon hand points exist.
        /// </summary>
        private void OnAnimatorIK(int layerIndex)
        {
            _animator.SetLookAtWeight(1f, 0.3f, 1f, 0f, 0f);
            _animator.SetLookAtPosition(_lookPoint);

            if (_weaponHandPoints != null)
            {
                _animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, 1);
                _animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 1);
                _animator.SetIKPosition(AvatarIKGoal.LeftHand, _weaponHandPoints.LeftHandPoint.position);
                _animator.SetIKPosition(AvatarIKGoal.RightHand, _weaponHandPoints.RightHandPoint.position);

                _animator.SetIKRotationWeight(AvatarIKGoal.LeftHand, 1);
                _animator.SetIKRotationWeight(AvatarIKGoal.RightHand, 1);
                // Each hand is rotated to face from its current bone position toward its target
                // point.
                _animator.SetIKRotation(AvatarIKGoal.LeftHand, Quaternion.LookRotation(
                    _weaponHandPoints.LeftHandPoint.position - _leftHandTransform.position));
                _animator.SetIKRotation(AvatarIKGoal.RightHand, Quaternion.LookRotation(
                    _weaponHandPoints.RightHandPoint.position - _rightHandTransform.position));
            }
        }

        private void SetAnimationState(object someObject)
        {
            // The payload must be a boxed `KeyValuePair<EAnimationType, bool>`; any other type
            // throws on this cast.
            var keyValue = (System.Collections.Generic.KeyValuePair<EAnimationType, bool>)someObject;
            
            if (keyValue.Key == EAnimationType.ArmedRifle)
            {
                _animator.SetLayerWeight(UpperLayerIndex, keyValue.Value ? 1 : 0);
            }

            // The Animator bool parameter has the same name as the enum value.
            _animator.SetBool(keyValue.Key.ToString(), keyValue.Value);
        }

        private void PlayAnimation(object someObject)
        {
            var animationObject = (EAnimationType)someObject;

            // Zero weight removes the upper-body layer's effect before the death trigger fires.
            if (animationObject == EAnimationType.Die)
            {
                _animator.SetLayerWeight(UpperLayerIndex, 0);
            }
            
            // The trigger name is the enum value's name.
            _animator.SetTrigger(animationObject.ToString());
        }

        private void SetMoveDirection(Vector2 direction)
        {
            _direction = direction;
        }

        private void Update()
        {
            float velocity;
            // When forward input is near zero, the larger of the two axes sets speed, so sideways
            // movement still animates. Example: (0.5, 0.1) gives 0.5 × 3 = 1.5, while (0.5, 0.3)
            // gives 0.3 × 3 = 0.9. Strafing left yields a negative value.
            if (Mathf.Abs(_direction.y) < 0.15f)
            {
                if (Mathf.Abs(_direction.x) > Mathf.Abs(_direction.y))
                {
                    velocity = _direction.x * 3;
                }
                else
                {
                    velocity = _direction.y * 3;
                }
            }
            else
            {
                velocity = _direction.y * 3;
            }

            // Smooths speed toward the target rather than snapping it; the direction parameter
            // below is not smoothed.
            _velocityValue = Mathf.Lerp(_velocityValue, velocity, Time.deltaTime * VelocityLerpValue);
            
            _animator.SetFloat(DirectionName, _direction.x);
            _animator.SetFloat(VelocityName, _velocityValue);
        }

        public void OnDestroy()
        {
            // Null-safe because destruction can happen before `BinderInitialize`.
            _binder?.Dispose();
        }
    }
}
