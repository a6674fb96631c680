/*
 * Links an avatar's logic to its Unity body through a binder. Handlers registered in
 * BinderInitialize apply commands such as collision, visibility, flashing, jump, aim, movement,
 * position and rotation. Update and FixedUpdate send position, rotation, look point and velocity
 * back through the same binder. The handlers use the rigidbody, collider, renderers and flashing
 * animation that Awake caches, so Awake must run before any command arrives.
 */
using UnityEngine;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Views;

namespace GameCore.Game.Common.Characters.Avatars.Views
{
    public class AvatarControllerLocalView : MonoBehaviour, IAvatarControllerView, IView<EAvatarLogicUnit>
    {
        public bool AvatarVisible { get; private set; }

        /// <summary>
        /// The ground ray starts 0.5 above the pivot and is 0.55 long, so it reaches 0.05 below the
        /// pivot; ground within that margin counts as standing.
        /// </summary>
        private const float GroundRaycastPointYOffset = 0.5f;
        private const float GroundRaycastLength = 0.55f;

        private Collider _collider;
        private Vector2 _moveAxisDirection;
        private Rigidbody _rigidbody;
        /// <summary>
        /// Holds every skinned renderer under this object, inactive ones included; it is filled
        /// once in Awake, so renderers added later are not toggled.
        /// </summary>
        private SkinnedMeshRenderer[] _visibleGameObject;
        private AvatarFlashingAnimation _avatarFlashingAnimation;
        private IBinder<EAvatarLogicUnit> _binder;
        /// <summary>
        /// Starts true, so movement runs on physics steps until a SetMoveUpdateState command turns
        /// it off.
        /// </summary>
        private bool _fixedUpdateState = true;

        private void Awake()
        {
            transform.localRotation = Quaternion.identity;
            _rigidbody = GetComponent<Rigidbody>();
            _collider = GetComponent<CapsuleCollider>();
            _visibleGameObject = GetComponentsInChildren<SkinnedMeshRenderer>(true);
            _avatarFlashingAnimation = new AvatarFlashingAnimation(this);
        }

        /// <summary>
        /// Object payloads are cast directly, so each sender must pass the exact type its handler
        /// expects (bool, float or AudioSource); any other type throws InvalidCastException.
        /// </summary>
        public void BinderInitialize(IBinder<EAvatarLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EAvatarLogicUnit.SetCollisionState, SetCollisionState);
            _binder.AddListenerObject(EAvatarLogicUnit.SetMoveUpdateState, SetMoveUpdateState);
            _binder.AddListenerObject(EAvatarLogicUnit.SetVisible, SetVisible);
            _binder.AddListenerObject(EAvatarLogicUnit.SetFlashing, SetFlashing);
            _binder.AddListenerObject(EAvatarLogicUnit.TryJump, TryJump);
            _binder.AddListenerVector2(EAvatarLogicUnit.SetAimDirection, SetAimDirection);
            _binder.AddListenerVector2(EAvatarLogicUnit.SetMoveAxisDirection, SetMoveAxisDirection);
            _binder.AddListenerVector3(EAvatarLogicUnit.LookAtPosition, LookAtPosition);
            _binder.AddListenerVector3(EAvatarLogicUnit.SetPosition, SetPosition);
            _binder.AddListenerVector3(EAvatarLogicUnit.SetRotation, SetRotation);
            _binder.AddListenerObject(EAvatarLogicUnit.SetAudioSource, SetAudioSource);
        }

        /// <summary>
        /// SetParent keeps the world position, so the local position is zeroed afterwards to put
        /// the source on the avatar's pivot.
        /// </summary>
        private void SetAudioSource(object someObject)
        {
            AudioSource source = (AudioSource) someObject;
            source.transform.SetParent(transform);
            source.transform.localPosition = Vector3.zero;
        }

        private void SetMoveUpdateState(object someObject)
        {
            _fixedUpdateState = (bool) someObject;
        }

        private void SetVisible(object someObject)
        {
            AvatarVisible = (bool) someObject;
            SetVisibleGameObjectState(AvatarVisible);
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
            foreach (SkinnedMeshRenderer meshRenderer in _visibleGameObject)
            {
                meshRenderer.enabled = isShow;
            }
        }

        /// <summary>
        /// Gravity follows the collider, so the avatar does not fall while it has no collider to
        /// stand on.
        /// </summary>
        private void SetCollisionState(object someObject)
        {
            var canCollide = (bool) someObject;
            _collider.enabled = canCollide;
            _rigidbody.useGravity = canCollide;
        }

        /// <summary>
        /// The payload is the impulse strength as a float. The impulse is applied only when the
        /// ground ray hits, but Jumped is sent with the hit result in both cases.
        /// </summary>
        private void TryJump(object someObject)
        {
            var rayPoint = transform.position + GroundRaycastPointYOffset * Vector3.up;
            var surfaced = Physics.Raycast(rayPoint, -Vector3.up, GroundRaycastLength);
            if (surfaced)
            {
                _rigidbody.AddForce(transform.up * (float) someObject, ForceMode.Impulse);
            }

            _binder.InvokeEvent(EAvatarLogicUnit.Jumped, surfaced);
        }

        /// <summary>
        /// Both are set so that _rigidbody.position, which Update reports, matches the new place at
        /// once.
        /// </summary>
        private void SetPosition(Vector3 position)
        {
            transform.position = position;
            _rigidbody.position = position;
        }

        private void SetMoveAxisDirection(Vector2 direction)
        {
            _moveAxisDirection = direction;
        }
        
        /// <summary>
        /// Only x is used, as a yaw change in degrees added to the current rigidbody rotation; the
        /// camera view takes the pitch from y.
        /// </summary>
        private void SetAimDirection(Vector2 direction)
        {
            Quaternion angle = Quaternion.AngleAxis(direction.x, Vector3.up);
            _rigidbody.MoveRotation(_rigidbody.rotation * angle);
        }
        
        private void SetRotation(Vector3 eulerAngles)
        {
            transform.rotation = Quaternion.Euler(new Vector3(0, eulerAngles.y, 0));
        }
        
        private void LookAtPosition(Vector3 position)
        {
            var directionToTransform = position - transform.position;
            Quaternion angle = Quaternion.LookRotation(directionToTransform);
            transform.rotation = Quaternion.Euler(0, angle.eulerAngles.y, 0);
        }

        private void Update()
        {
            if (_binder != null)
            {
                _binder.InvokeEvent(EAvatarLogicUnit.SetPositionFromView, _rigidbody.position);
                _binder.InvokeEvent(EAvatarLogicUnit.SetRotation, transform.rotation.eulerAngles);
                // The look point is the world point at the centre of the main camera's view, 100
                // units in front of the camera.
                var targetLookPoint = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 100f));
                _binder.InvokeEvent(EAvatarLogicUnit.SetLookPoint, targetLookPoint);
            }
            
            _avatarFlashingAnimation.Update(Time.deltaTime);
        }

        private void FixedUpdate()
        {
            if (_fixedUpdateState)
            {
                // Input x moves along the avatar's right axis and y along its forward axis, so the
                // input's length is a speed in units per second. Inside FixedUpdate,
                // Time.deltaTime is the fixed step: input (0, 5) at a 0.02 step moves 0.1 units
                // forward.
                var moveVector = transform.right * _moveAxisDirection.x + transform.forward * _moveAxisDirection.y;

                var toPoint = _rigidbody.position + moveVector * Time.deltaTime;
                _rigidbody.MovePosition(toPoint);
                // Sends the per-second vector, not the distance moved this step.
                _binder.InvokeEvent(EAvatarLogicUnit.SetVelocity, moveVector);
            }
        }

        public void OnDestroy()
        {
            // The binder is null if BinderInitialize never ran.
            _binder?.Dispose();
        }
    }
}
