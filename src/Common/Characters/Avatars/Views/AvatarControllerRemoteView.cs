/*
 * Remote-avatar view that applies state pushed through a binder and reports physics state back to
 * it. BinderInitialize registers handlers for collision, visibility, flashing, position and
 * audio-source events. FixedUpdate eases the rigidbody toward the last received position and sends
 * position and velocity back each physics step. Awake must have cached the components before any
 * handler runs.
 */
using UnityEngine;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Views;

namespace GameCore.Game.Common.Characters.Avatars.Views
{
    public class AvatarControllerRemoteView : MonoBehaviour, IAvatarControllerView, IView<EAvatarLogicUnit>
    {
        public bool AvatarVisible { get; private set; }

        /// <summary>
        /// Last target position from SetPosition; it starts at the origin, so a first target 5 or
        /// more units away also snaps the transform.
        /// </summary>
        private Vector3 _position;
        private Collider _collider;
        private Rigidbody _rigidbody;
        private GameObject _visibleGameObject;
        private AvatarFlashingAnimation _avatarFlashingAnimation;
        private IBinder<EAvatarLogicUnit> _binder;

        private void Awake()
        {
            transform.localRotation = Quaternion.identity;
            _rigidbody = GetComponent<Rigidbody>();
            _collider = GetComponent<CapsuleCollider>();
            // Passing true also finds an inactive renderer; its GameObject is what visibility
            // toggles.
            _visibleGameObject = GetComponentInChildren<SkinnedMeshRenderer>(true).gameObject;
            _avatarFlashingAnimation = new AvatarFlashingAnimation(this);
        }

        /// <summary>
        /// Until this runs, FixedUpdate sends nothing because the binder is null.
        /// </summary>
        public void BinderInitialize(IBinder<EAvatarLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EAvatarLogicUnit.SetCollisionState, SetCollisionState);
            _binder.AddListenerObject(EAvatarLogicUnit.SetVisible, SetVisible);
            _binder.AddListenerObject(EAvatarLogicUnit.SetFlashing, SetFlashing);
            _binder.AddListenerVector3(EAvatarLogicUnit.SetPosition, SetPosition);
            _binder.AddListenerObject(EAvatarLogicUnit.SetAudioSource, SetAudioSource);
        }
        private void SetAudioSource(object someObject)
        {
            // Casts like this one throw if the payload is not the expected type.
            AudioSource source = (AudioSource) someObject;
            source.transform.SetParent(transform);
            source.transform.localPosition = Vector3.zero;
        }
        
        private void SetPosition(Vector3 position)
        {
            //в противном случае будет быстрая интерполяция на больших расстояниях
            if (Vector3.Distance(position, _position) >= 5f)
            {
                transform.position = position;
            }

            _position = position;
            _rigidbody.position = position;
        }

        private void SetVisible(object someObject)
        {
            AvatarVisible = (bool) someObject;
            SetVisibleGameObjectState(AvatarVisible);
            // Hiding stops the flashing; showing does not restart it.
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

        private void SetCollisionState(object someObject)
        {
            var canCollide = (bool) someObject;
            _collider.enabled = canCollide;
            // The collider and gravity are switched together, so a non-colliding avatar does not
            // fall.
            _rigidbody.useGravity = canCollide;
        }

        public void SetVisibleGameObjectState(bool isShow)
        {
            _visibleGameObject.SetActive(isShow);
        }

        private void Update()
        {
            _avatarFlashingAnimation.Update(Time.deltaTime);
        }

        private void FixedUpdate()
        {
            // With a 0.02 s step, the factor is 0.2, so each step closes 20% of the remaining gap.
            _rigidbody.position = Vector3.Lerp(_rigidbody.position, _position, Time.fixedDeltaTime * 10f);
            _binder?.InvokeEvent(EAvatarLogicUnit.SetPositionFromView, _rigidbody.position);
            _binder?.InvokeEvent(EAvatarLogicUnit.SetVelocity, _rigidbody.velocity);
        }

        public void OnDestroy()
        {
            // The null check covers views destroyed before BinderInitialize.
            _binder?.Dispose();
        }
    }
}
