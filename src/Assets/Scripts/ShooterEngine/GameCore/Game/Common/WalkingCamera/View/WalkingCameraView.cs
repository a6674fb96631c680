/*
 * Carries out the walking camera's binder events on this GameObject's transform. It sets position
 * and rotation, applies incremental rotations, and answers direction requests by sending
 * transform.forward back through the same binder. It disposes the binder when the object is
 * destroyed.
 */
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.WalkingCamera.Enums;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.WalkingCamera.View
{
    public class WalkingCameraView : MonoBehaviour, IView<EWalkingCameraLogicUnit>
    {
        private IBinder<EWalkingCameraLogicUnit> _binder;

        public void BinderInitialize(IBinder<EWalkingCameraLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EWalkingCameraLogicUnit.GetDirection, GetDirection);
            _binder.AddListenerObject(EWalkingCameraLogicUnit.SetRotation, SetRotation);
            _binder.AddListenerVector3(EWalkingCameraLogicUnit.Rotate, Rotate);
            _binder.AddListenerVector3(EWalkingCameraLogicUnit.SetPosition, SetPosition);
        }

        private void SetRotation(object someObject)
        {
            // The unboxing throws if the event payload is not a Quaternion, for example the null
            // sent with GetDirection.
            Quaternion rotation = (Quaternion)someObject;
            transform.rotation = rotation;
        }

        private void SetPosition(Vector3 position)
        {
            transform.position = position;
        }

        private void GetDirection(object someObject)
        {
            _binder.InvokeEvent(EWalkingCameraLogicUnit.GetDirectionFromView, transform.forward);
        }

        private void Rotate(Vector3 rotate)
        {
            // The vector is read as Euler angles in degrees, applied in local space by default.
            transform.Rotate(rotate);
        }

        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
