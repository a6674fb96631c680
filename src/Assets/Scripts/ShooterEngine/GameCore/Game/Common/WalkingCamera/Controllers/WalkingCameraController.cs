/*
 * Moves a camera in a straight line from a spawn point for a short walk, driven through a binder
 * shared with WalkingCameraView. Play places and rotates the view at the spawn point and asks for
 * its facing, and the view's reply sets the ray direction. Each CustomUpdate then moves the camera
 * further along that ray and applies a small fixed yaw. BinderInitialize must come before Play,
 * because Play sends events through _binder.
 */
using Engine.Extensions.Unity.Interfaces;
using Engine.Extensions.Unity.UnityApi.Interfaces;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.WalkingCamera.Enums;
using ShooterEngine.GameCore.Game.Common.WalkingCamera.Interfaces;
using System.Collections;
using UnityEngine;
using System;

namespace ShooterEngine.GameCore.Game.Common.WalkingCamera.Controllers
{
    public class WalkingCameraController : IWalkingCamera, ILogic<EWalkingCameraLogicUnit>, IUpdatable
    {
        private readonly IUnityAPI _unityAPI;
        private bool _isPlaying;
        private float _counterTime;
        /// <summary>
        /// The origin is the spawn position and the direction is the view's forward vector. The
        /// camera is placed at _counterTime units along this ray.
        /// </summary>
        private Ray _ray;
        private Vector3 _rotate;
        private IBinder<EWalkingCameraLogicUnit> _binder;
        private const float TimeWalking = 1f;
        /// <summary>
        /// This is the upper bound of the random distance along the ray where the walk starts. It
        /// gives each walk a different point on the path.
        /// </summary>
        private const float RangeStartTime = 25f;
        /// <summary>
        /// This is the bound of the random per-frame yaw, in degrees about the up axis.
        /// </summary>
        private const float RangeRotation = 0.02f;
        private const float Speed = 1f;

        public WalkingCameraController(IUnityAPI unityAPI)
        {
            _unityAPI = unityAPI;
            _ray = new Ray();
        }
        public void BinderInitialize(IBinder<EWalkingCameraLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerVector3(EWalkingCameraLogicUnit.GetDirectionFromView, GetDirectionFromView);
        }

        private void GetDirectionFromView(Vector3 direction)
        {
            _ray.direction = direction;
        }

        public void Play(SpawnPointInfo pointInfo, Action onComplited)
        {
            _counterTime = UnityEngine.Random.Range(0f, RangeStartTime);
            _rotate = Vector3.up * UnityEngine.Random.Range(-RangeRotation, RangeRotation);
            _ray.origin = pointInfo.Position;
            // Rotation is set before GetDirection is requested, so the forward vector sent back
            // reflects the spawn rotation.
            _binder.InvokeEvent(EWalkingCameraLogicUnit.SetRotation, pointInfo.Rotation);
            _binder.InvokeEvent(EWalkingCameraLogicUnit.SetPosition, pointInfo.Position);
            _binder.InvokeEvent(EWalkingCameraLogicUnit.GetDirection, (object)null);
            _isPlaying = true;
            // onComplited fires after TimeWalking seconds. It does not clear _isPlaying, so
            // movement continues until Stop is called.
            _unityAPI.StartCoroutineDelegate(WaitPause(TimeWalking, onComplited));
        }

        public void Stop()
        {
            _isPlaying = false;
            _binder.InvokeEvent(EWalkingCameraLogicUnit.SetRotation, Quaternion.identity);
        }

        public void CustomUpdate(float deltaTime)
        {
            if (_isPlaying)
            {
                // For example, starting at 10 with a deltaTime of 0.5 gives the point 10.5 units
                // from the spawn along the direction.
                _counterTime += deltaTime * Speed;
                Vector3 position = _ray.GetPoint(_counterTime);
                _binder.InvokeEvent(EWalkingCameraLogicUnit.SetPosition, position);
                _binder.InvokeEvent(EWalkingCameraLogicUnit.Rotate, _rotate);
            }
        }
        private IEnumerator WaitPause(float seconds, Action onComplited)
        {
            yield return new WaitForSeconds(seconds);
            onComplited?.Invoke();
        }
    }
}
