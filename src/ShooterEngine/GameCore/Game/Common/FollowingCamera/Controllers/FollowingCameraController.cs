/*
 * Drives a camera view through a binder. Follow stores a target and sends a fixed field of view,
 * and each CustomUpdate then pushes the target's position and rotation to the view.
 * BinderInitialize must run before Follow and before any update with a target set, because both
 * call the binder.
 */
using Engine.Extensions.Unity.Interfaces;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.FollowingCamera.Enums;
using ShooterEngine.GameCore.Game.Common.FollowingCamera.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.FollowingCamera.Controllers
{
    public class FollowingCameraController : IFollowingCamera, ILogic<EFollowingCamera>, IUpdatable
    {
        private const float CameraFieldOfView = 60f;

        private Transform _target;
        private IBinder<EFollowingCamera> _binder;

        public void BinderInitialize(IBinder<EFollowingCamera> binder)
        {
            _binder = binder;
        }

        public void Follow(Transform target)
        {
            _target = target;
            _binder.InvokeEvent(EFollowingCamera.SetFieldOfView, CameraFieldOfView);
        }

        public void Stop()
        {
            _target = null;
        }

        public void CustomUpdate(float deltaTime)
        {
            // Unity's bool check on a Transform is false both for null and for a destroyed object,
            // so a destroyed target stops updates without a call to Stop.
            if (_target)
            {
                _binder.InvokeEvent(EFollowingCamera.SetPosition, _target.position);
                _binder.InvokeEvent(EFollowingCamera.SetRotation, _target.rotation);
            }
        }
    }
}
