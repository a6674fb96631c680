/*
 * Unity component that shows a bot's avatar and carries out logic-side commands received through a
 * binder keyed by EBotAvatarControllerLogicUnit. The commands act on the transform, Rigidbody,
 * NavMeshAgent, skinned renderers and flashing animation. Each frame it moves toward an optional
 * interpolation target, then reports the velocity, local move direction, position and rotation
 * back through the same binder. Reporting waits until BinderInitialize has stored the binder. The
 * NavMeshAgent starts disabled, and while it is disabled, destination and stop commands are
 * dropped.
 */
using System.Collections.Generic;
using GameCore.Game.Common.Characters.Avatars.Views;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Avatars.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Views;
using UnityEngine;
using UnityEngine.AI;

namespace ShooterEngine.GameCore.Game.Common.Characters.Bots.Avatars.Views
{
    public class BotAvatarControllerView : MonoBehaviour, IAvatarControllerView, IView<EBotAvatarControllerLogicUnit>
    {
        public bool AvatarVisible { get; private set; }

        /// <summary>
        /// Last destination accepted while the agent was enabled; TryJump aims at it, and it stays
        /// at zero until the first accepted destination.
        /// </summary>
        private Vector3 _targetPosition;
        private Collider _collider;
        private Rigidbody _rigidbody;
        private NavMeshAgent _navMeshAgent;
        private SkinnedMeshRenderer[] _visibleGameObject;
        private AvatarFlashingAnimation _avatarFlashingAnimation;
        private IBinder<EBotAvatarControllerLogicUnit> _binder;
        /// <summary>
        /// Optional point to glide toward each frame; null means no interpolation is running.
        /// </summary>
        private Vector3? _interpolatePosition;
        /// <summary>
        /// Position at the start of the current Update, used to estimate velocity when the agent is
        /// not active.
        /// </summary>
        private Vector3 _prevPosition;
        private float _interpolateSpeed;

        void Awake()
        {
            transform.localRotation = Quaternion.identity;
            _rigidbody = GetComponent<Rigidbody>();
            _collider = GetComponent<CapsuleCollider>();
            _visibleGameObject = GetComponentsInChildren<SkinnedMeshRenderer>(true);
            _navMeshAgent = GetComponent<NavMeshAgent>();
            // The agent stays off until a SetNavMeshAgentState command turns it on, and rotation
            // is never driven by it.
            _navMeshAgent.enabled = false;
            _navMeshAgent.updateRotation = false;
            _targetPosition = Vector3.zero;
            _avatarFlashingAnimation = new AvatarFlashingAnimation(this);
        }

        public void BinderInitialize(IBinder<EBotAvatarControllerLogicUnit> binder)
        {
            _binder = binder;
            // Each listener casts its object payload to the type it expects, so sending another
            // type throws InvalidCastException.
            _binder.AddListenerVector3(EBotAvatarControllerLogicUnit.SetPosition,         (SetPosition));
            _binder.AddListenerVector3(EBotAvatarControllerLogicUnit.SetRotation,         (SetRotation));
            _binder.AddListenerVector3(EBotAvatarControllerLogicUnit.SetVelocity,         (SetVelocity));
            _binder.AddListenerVector3(EBotAvatarControllerLogicUnit.SetMoveTargetPosition, (SetMoveTargetPosition));
            _binder.AddListenerObject (EBotAvatarControllerLogicUnit.SetInterpolatePosition, (SetInterpolatePosition));
            _binder.AddListenerObject (EBotAvatarControllerLogicUnit.TryJump,               (TryJump));
            _binder.AddListenerObject (EBotAvatarControllerLogicUnit.SetCollisionState,   (SetCollisionState));
            _binder.AddListenerObject (EBotAvatarControllerLogicUnit.SetMoveState,        (SetMoveState));
            _binder.AddListenerObject (EBotAvatarControllerLogicUnit.SetNavMeshAgentState, (SetNavMeshAgentState));
            _binder.AddListenerObject (EBotAvatarControllerLogicUnit.SetVisible,          (SetVisible));
            _binder.AddListenerObject (EBotAvatarControllerLogicUnit.SetFlashing,         (SetFlashing));
            _binder.AddListenerObject (EBotAvatarControllerLogicUnit.Destroy,             (Destroy));
            _binder.AddListenerObject (EBotAvatarControllerLogicUnit.SetAudioSource,      (SetAudioSource));
        }

        private void SetAudioSource(object someObject)
        {
            var source = (AudioSource)someObject;
            source.transform.SetParent(transform);
            source.transform.localPosition = Vector3.zero;
        }

        private void SetPosition(Vector3 position)
        {
            transform.position = position;
            // Both are written so the transform and the physics body start from the same point.
            _rigidbody.position = position;
        }

        private void SetRotation(Vector3 rotation)
        {
            transform.rotation = Quaternion.Euler(rotation);
            _rigidbody.rotation = transform.rotation;
        }

        private void SetVelocity(Vector3 velocity)
        {
            _rigidbody.velocity = velocity;
        }

        private void SetMoveTargetPosition(Vector3 position)
        {
            if (_navMeshAgent.enabled)
            {
                _targetPosition = position;
                _navMeshAgent.SetDestination(position);
            }
        }

        private void SetInterpolatePosition(object someObject)
        {
            // The payload must be a KeyValuePair<Vector3?, float> of target and speed; a null key
            // cancels any running interpolation.
            var data = (KeyValuePair<Vector3?, float>)someObject;
            _interpolatePosition = data.Key;
            _interpolateSpeed = data.Value;
        }

        private void TryJump(object someObject)
        {
            // Jumps only when a ray cast 0.5 units straight down from the avatar hits a collider,
            // so a jump cannot start in mid-air.
            if (Physics.Raycast(transform.position, Vector3.down, 0.5f))
            {
                var jumpForce = (float) someObject;
                var directionToTarget = (_targetPosition - transform.position).normalized;
                // Clearing velocity first keeps falling or sliding speed from adding to the
                // impulse. With a force of 5 and a target straight ahead, the impulse is (up +
                // forward) * 5. When the target equals the position, the normalized direction is
                // zero and the jump is purely vertical.
                _rigidbody.velocity = Vector3.zero;
                _rigidbody.AddForce((transform.up + directionToTarget) * jumpForce, ForceMode.Impulse);
            }
        }

        private void SetMoveState(object someObject)
        {
            if (_navMeshAgent.enabled)
            {
                var state = (bool) someObject;
                _navMeshAgent.isStopped = !state;
            }
        }

        private void SetCollisionState(object someObject)
        {
            // True gives a solid, gravity-driven dynamic body; false turns off the collider and
            // gravity and makes the body kinematic.
            var collisionState = (bool) someObject;
            _collider.enabled = collisionState;
            _rigidbody.useGravity = collisionState;
            _rigidbody.isKinematic = !collisionState;
        }

        private void SetNavMeshAgentState(object someObject)
        {
            var navMeshAgentState = (bool) someObject;
            _navMeshAgent.enabled = navMeshAgentState;
        }

        private void SetVisible(object someObject)
        {
            AvatarVisible = (bool) someObject;
            SetVisibleGameObjectState(AvatarVisible);

            // Hiding also stops any running flash animation.
            if (!AvatarVisible)
            {
                _avatarFlashingAnimation.Stop();
            }
        }

        private void SetFlashing(object someObject)
        {
            float flashingTime = (float) someObject;
            _avatarFlashingAnimation.Play(flashingTime);
        }

        public void SetVisibleGameObjectState(bool isShow)
        {
            foreach (var item in _visibleGameObject)
            {
                item.enabled = isShow;
            }
        }

        void Update()
        {
            // Recorded before interpolation, so the fallback velocity below reflects only the
            // movement made inside this Update.
            _prevPosition = transform.position;

            InterpolateToPosition();
            RaiseEventsToBinder();
            _avatarFlashingAnimation.Update(Time.deltaTime);
        }

        private void InterpolateToPosition()
        {
            if (_interpolatePosition is not null)
            {
                // Each frame moves at most deltaTime * speed. For example, a speed of 10 and
                // 0.02-second frames give 0.2 units per frame.
                transform.position = Vector3.MoveTowards(transform.position, _interpolatePosition.Value, Time.deltaTime * _interpolateSpeed);

                // Interpolation ends within 0.1 units of the point without snapping onto it
                // exactly.
                if (Vector3.Distance(transform.position, _interpolatePosition.Value) <= 0.1f)
                {
                    _interpolatePosition = null;
                }
            }
        }

        private void RaiseEventsToBinder()
        {
            if (_binder != null)
            {
                // Uses the agent's velocity when it is active; otherwise the velocity is the
                // frame's displacement over its time. For example, 0.2 units in 0.02 seconds gives
                // 10 units per second.
                var velocity = _navMeshAgent.isActiveAndEnabled ? _navMeshAgent.velocity : (transform.position - _prevPosition) / Time.deltaTime;
                // Converting to local space makes the reported direction relative to the avatar's
                // facing.
                var direction = transform.InverseTransformDirection(velocity);

                _binder.InvokeEvent(EBotAvatarControllerLogicUnit.SetVelocityFromView, velocity);
                _binder.InvokeEvent(EBotAvatarControllerLogicUnit.SetMoveDirectionFromView, direction);
                _binder.InvokeEvent(EBotAvatarControllerLogicUnit.SetPositionFromView, transform.position);
                _binder.InvokeEvent(EBotAvatarControllerLogicUnit.SetRotationFromView, transform.rotation.eulerAngles);
            }
        }

        private void Destroy(object someObject)
        {
            // Qualified as Object.Destroy because this method's own name would otherwise shadow
            // it. Destroying the GameObject triggers OnDestroy, which disposes the binder.
            Object.Destroy(gameObject);
        }

        public void OnDestroy()
        {
            // The null check covers an avatar destroyed before BinderInitialize ran.
            _binder?.Dispose();
        }
    }
}
