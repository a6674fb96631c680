/*
 * Unity-side half of the airplane: BinderInitialize subscribes handlers to
 * EAirplaneControllerLogicUnit messages, through which logic moves and orients the airplane, lends
 * it an AudioSource, asks for its camera parent and jump point, and destroys it. Requests for the
 * camera parent and jump point are answered by invoking a separate reply unit that carries the
 * data. Trigger contacts with JumpArea-tagged colliders are reported as a true or false
 * JumpAreaChanged, and the binder is disposed when the GameObject is destroyed.
 */
using ShooterEngine.GameCore.Game.Survival.Landing.Airplane.Enums;
using Engine.LBV.Interfaces;
using UnityEngine;

#pragma warning disable 0649
namespace ShooterEngine.GameCore.Game.Survival.Landing.Airplane.Views
{
    public class AirplaneControllerView : MonoBehaviour, IView<EAirplaneControllerLogicUnit>
    {
        private const string JumpAreaTag = "JumpArea";

        [SerializeField] private Transform _cameraParent;
        [SerializeField] private Transform _jumpPoint;

        private AudioSource _audioSource;
        private IBinder<EAirplaneControllerLogicUnit> _binder;

        /// <summary>
        /// Must run before any trigger callback, since both trigger handlers invoke through
        /// _binder.
        /// </summary>
        public void BinderInitialize(IBinder<EAirplaneControllerLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerVector3(EAirplaneControllerLogicUnit.SetPosition, SetPosition);
            _binder.AddListenerVector3(EAirplaneControllerLogicUnit.SetForward, SetForward);
            _binder.AddListenerObject(EAirplaneControllerLogicUnit.SetAudioSource, SetAudioSource);
            _binder.AddListenerObject(EAirplaneControllerLogicUnit.ReturnAudioSource, ReturnAudioSource);
            _binder.AddListenerObject(EAirplaneControllerLogicUnit.GetCameraParent, GetCameraParent);
            _binder.AddListenerObject(EAirplaneControllerLogicUnit.GetJumpPoint, GetJumpPoint);
            _binder.AddListenerObject(EAirplaneControllerLogicUnit.DestroyAirplane, DestroyAirplane);
        }

        private void SetPosition(Vector3 position)
        {
            transform.position = position;
        }

        private void SetForward(Vector3 forward)
        {
            // LookRotation uses world up as the up axis, so the airplane only yaws and pitches
            // toward forward.
            transform.rotation = Quaternion.LookRotation(forward);
        }

        private void SetAudioSource(object someObject)
        {
            // The payload must be an AudioSource or the cast throws; SetParent keeps the world
            // position, so localPosition is zeroed afterwards to put the sound at the airplane's
            // origin.
            _audioSource = (AudioSource)someObject;
            _audioSource.transform.SetParent(transform);
            _audioSource.transform.localPosition = Vector3.zero;
        }

        private void ReturnAudioSource(object someObject)
        {
            if (_audioSource != null)
            {
                _audioSource.transform.SetParent(null);
                _audioSource = null;
            }

            // Sent even when no source is held, so logic always gets its reply.
            _binder.InvokeEvent(EAirplaneControllerLogicUnit.OnReturnAudioSource);
        }

        private void GetCameraParent(object someObject)
        {
            // Replies on a separate unit with the serialized camera parent as payload.
            _binder.InvokeEvent(EAirplaneControllerLogicUnit.SetCameraParentFromView, _cameraParent);
        }

        private void GetJumpPoint(object someObject)
        {
            // Wraps the jump point and its GameObject name in a SpawnPointInfo.
            _binder.InvokeEvent(EAirplaneControllerLogicUnit.SetJumpPointFromView, new SpawnPointInfo(_jumpPoint, _jumpPoint.name));
        }

        private void DestroyAirplane(object someObject)
        {
            // Destroying the GameObject also makes Unity call OnDestroy, which disposes the
            // binder.
            Destroy(gameObject);
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.CompareTag(JumpAreaTag))
            {
                _binder.InvokeEvent(EAirplaneControllerLogicUnit.JumpAreaChanged, true);
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (other.gameObject.CompareTag(JumpAreaTag))
            {
                _binder.InvokeEvent(EAirplaneControllerLogicUnit.JumpAreaChanged, false);
            }
        }

        public void OnDestroy()
        {
            // Null-conditional because the view may be destroyed without ever being bound.
            _binder?.Dispose();
        }
    }
}
