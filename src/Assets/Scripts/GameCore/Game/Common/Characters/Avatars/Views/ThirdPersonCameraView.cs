/*
 * Places and aims a third-person camera rig from commands that arrive through a binder keyed by
 * ECameraLogicUnit. BinderInitialize must run before any command has an effect; the handlers only
 * store targets (offsets, field of view, clamp, parent) or rotate the rig. While late update is
 * switched on, each frame LateUpdate orbits the rig around its parent from the current offsets and
 * eases the main camera's field of view toward its target. It then casts a ray from the parent
 * toward the rig and pulls the rig in front of any hit. The current offsets ease toward their
 * target only on frames without a hit.
 */
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Enums;
using Unity.Components;
using UnityEngine;

namespace GameCore.Game.Common.Characters.Avatars.Views
{
    public class ThirdPersonCameraView : MonoBehaviour, IView<ECameraLogicUnit>
    {
        /// <summary>
        /// Default pitch clamp in degrees, reapplied whenever SetLateUpdateState turns updating on,
        /// which replaces any range set earlier through SetCameraAngleClamp.
        /// </summary>
        private const float MinYAngle = -30f;
        private const float MaxYAngle = 15f;
        private const float FieldOfViewChangeSpeed = 8f;
        /// <summary>
        /// Share of the parent-to-rig vector skipped at the ray's start; with the 0.85 length
        /// factor in CheckСollisionСamera, the ray ends exactly at the rig.
        /// </summary>
        private const float IgnoredRayCameraMagnitude = 0.15f;
        /// <summary>
        /// Local nudge added after a hit, scaled by how close the hit lies to the ray start.
        /// </summary>
        private readonly Vector3 OffsetCollisionCamera = new Vector3(0.5f, 0.5f);
        /// <summary>
        /// Holds a mask of every layer except the two named in Awake, passed to the raycast so
        /// those layers are never hit.
        /// </summary>
        private int _layerToIgnore;

        private bool _activeLateUpdate;
        private float _targetCameraFieldOfView;
        private Vector3 _targetCameraOffsets;
        private Vector3 _currentCameraOffsets;

        private Transform _cameraParent;
        private TransformRotator _transformRotator;

        private IBinder<ECameraLogicUnit> _binder;

        private void Awake()
        {
            _transformRotator = new TransformRotator(transform, -Vector3.right, true);
            // Starting the target at the current value means no zoom happens until SetFovParams
            // supplies a new one.
            _targetCameraFieldOfView = Camera.main.fieldOfView;
            _layerToIgnore = ~((1 << LayerMask.NameToLayer("Player")) | (1 << LayerMask.NameToLayer("Invisible Obstacle")));
        }

        public void BinderInitialize(IBinder<ECameraLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerVector2(ECameraLogicUnit.SetAimDirection, SetAimDirection);
            _binder.AddListenerVector2(ECameraLogicUnit.SetCameraAngleClamp, SetCameraAngleClamp);
            _binder.AddListenerVector2(ECameraLogicUnit.SetFovParams, SetFovParams);
            _binder.AddListenerVector3(ECameraLogicUnit.SetRotation, SetRotation);
            _binder.AddListenerVector3(ECameraLogicUnit.SetCameraOffsets, SetCameraOffsets);
            _binder.AddListenerObject(ECameraLogicUnit.SetCameraParent, SetCameraParent);
            // Request and reply share one key: the handler answers by invoking this same event
            // with the target offsets.
            _binder.AddListenerObject(ECameraLogicUnit.GetCameraOffsetsFromView, GetCameraOffsets);
            _binder.AddListenerObject(ECameraLogicUnit.SetLateUpdateState, SetLateUpdateState);
            _binder.AddListenerObject(ECameraLogicUnit.SetNearCamera, SetNearCamera);
        }

        private void SetCameraParent(object someObject)
        {
            _cameraParent = (Transform)someObject;
            Camera.main.transform.SetParent(_cameraParent);
        }

        private void SetFovParams(Vector2 vector)
        {
            _targetCameraFieldOfView = vector.x;
        }

        private void SetLateUpdateState(object someObject)
        {
            // The payload must be a boxed bool, or the cast throws.
            _activeLateUpdate = (bool)someObject;
            if (_activeLateUpdate)
            {
                _transformRotator.SetClamp(MinYAngle, MaxYAngle);
                _transformRotator.UpdateAngles();
            }
        }

        private void SetCameraOffsets(Vector3 offsets)
        {
            _targetCameraOffsets = offsets;
        }

        private void SetAimDirection(Vector2 direction)
        {
            transform.localRotation = _transformRotator.Rotate(direction.y);
        }

        private void SetRotation(Vector3 eulerAngles)
        {
            transform.rotation = Quaternion.Euler(eulerAngles);
            _transformRotator.UpdateAngles();
        }

        private void GetCameraOffsets(object someObject)
        {
            _binder.InvokeEvent(ECameraLogicUnit.GetCameraOffsetsFromView, _targetCameraOffsets);
        }

        private void SetCameraAngleClamp(Vector2 vector)
        {
            _transformRotator.SetClamp(vector.x, vector.y);
            _transformRotator.UpdateAngles();
        }

        private void SetNearCamera(object someObject)
        {
            // The payload must be a boxed float; a boxed int or double fails the unboxing cast.
            float value = (float)someObject;
            Camera.main.nearClipPlane = value;
        }

        private void LateUpdate()
        {
            if (_activeLateUpdate)
            {
                // Lerp factor per frame, so the approach is exponential. At 60 fps it is about
                // 0.133, closing roughly 13% of the remaining gap each frame.
                float deltaTimeIncr = Time.deltaTime * FieldOfViewChangeSpeed;
                transform.localPosition = GetLocalPosition();
                if (Camera.main.fieldOfView != _targetCameraFieldOfView)
                {
                    Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, _targetCameraFieldOfView, deltaTimeIncr);
                }

                // On a hit, the offsets are not smoothed this frame, so they resume easing only
                // once the view is clear.
                if (CheckСollisionСamera(transform))
                    return;

                if (_targetCameraOffsets != _currentCameraOffsets)
                {
                    _currentCameraOffsets = Vector3.Lerp(_currentCameraOffsets, _targetCameraOffsets, deltaTimeIncr);
                    // Lerp alone would never reach the target exactly; snapping within 0.001 lets
                    // the inequality check above stop the work.
                    if (_targetCameraOffsets.AlmostEquals(_currentCameraOffsets, 0.001f))
                    {
                        _currentCameraOffsets = _targetCameraOffsets;
                    }
                }
            }
        }

        private Vector3 GetLocalPosition()
        {
            // Puts the rig on a sphere of radius |offset z| using its own local pitch and yaw,
            // then shifts it sideways by offset x and up by offset y. With zero angles and offsets
            // (0.5, 1, -3), the result is (0.5, 1, -3).
            float xAngle = Mathf.Deg2Rad * transform.localEulerAngles.x;
            float yAngle = Mathf.Deg2Rad * transform.localEulerAngles.y;

            float newXAxis = -Mathf.Abs(_currentCameraOffsets.z) * Mathf.Sin(yAngle) * Mathf.Cos(xAngle);
            float newYAxis = Mathf.Abs(_currentCameraOffsets.z) * Mathf.Sin(xAngle);
            float newZAxis = -Mathf.Abs(_currentCameraOffsets.z) * (Mathf.Cos(yAngle) * Mathf.Cos(xAngle));

            return new Vector3(newXAxis + _currentCameraOffsets.x,
               newYAxis + _currentCameraOffsets.y,
               newZAxis);
        }

        private bool CheckСollisionСamera(Transform transform)
        {
            if (transform.parent == null)
                return false;

            var parentSelf = transform.parent.position;
            var originPosition = transform.position - parentSelf;

            // Starts 15% of the way out from the parent, so geometry right at the pivot is
            // skipped.
            var ray = new Ray(parentSelf + (originPosition * IgnoredRayCameraMagnitude), originPosition);
            float distance = originPosition.magnitude * 0.85f;

            if (Physics.Raycast(ray, out var hit, distance, _layerToIgnore))
            {
                transform.position = hit.point;
                // d grows as the hit nears the ray start. For a 4-unit parent-to-rig gap, distance
                // is 3.4; a hit at 1.7 gives d = 0.5, a local nudge of (0.25, 0.25, 0).
                float d = 1f - (hit.distance / distance);
                var oldPos = transform.localPosition;
                var newPos = oldPos + OffsetCollisionCamera * d;
                transform.localPosition = newPos;
                return true;
            }

            return false;
        }

        public void OnDestroy()
        {
            // The binder is null when BinderInitialize never ran.
            if (_binder == null)
                return;

            _binder.Dispose();
        }
    }
}
