/*
 * Applies camera binder events to this object's transform and to the main camera's field of view.
 * Position arrives as a Vector3. Rotation and field of view arrive as object and are unboxed, so
 * the sender must pass exactly a Quaternion and a float.
 */
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.FollowingCamera.Enums;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.FollowingCamera.Views
{
    public class FollowingCameraView : MonoBehaviour, IView<EFollowingCamera>
    {
        private IBinder<EFollowingCamera> _binder;

        public void BinderInitialize(IBinder<EFollowingCamera> binder)
        {
            _binder = binder;
            _binder.AddListenerVector3(EFollowingCamera.SetPosition, SetPosition);
            _binder.AddListenerObject(EFollowingCamera.SetRotation, SetRotation);
            _binder.AddListenerObject(EFollowingCamera.SetFieldOfView, SetFieldOfView);
        }

        private void SetPosition(Vector3 position)
        {
            transform.position = position;
        }

        private void SetRotation(object someObject)
        {
            var rotation = (Quaternion)someObject;
            transform.rotation = rotation;
        }

        private void SetFieldOfView(object someObject)
        {
            // This sets Camera.main, which is the first enabled camera tagged MainCamera, and not
            // necessarily a camera on this object.
            Camera.main.fieldOfView = (float)someObject;
        }

        /// <summary>
        /// The null-conditional skips disposal when BinderInitialize never ran.
        /// </summary>
        public void OnDestroy()
        {
            ((System.IDisposable)_binder)?.Dispose();
        }
    }
}
