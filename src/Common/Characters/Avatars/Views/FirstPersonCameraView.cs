/*
 * Drives the first-person camera. This transform takes its pitch from aim input through a clamped
 * rotator, while the main camera itself is reparented, raised, zoomed and kicked on command.
 * Commands arrive as binder events registered in BinderInitialize. _rotation is cached so it can
 * be reapplied when late updating is switched on, and only then does LateUpdate ease the field of
 * view.
 */
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Enums;
using System.Collections;
using System;
using Unity.Components;
using UnityEngine;

namespace GameCore.Game.Common.Characters.Avatars.Views
{
    public class FirstPersonCameraView : MonoBehaviour, IView<ECameraLogicUnit>
    {
        /// <summary>
        /// Pitch limits in degrees, handed to the rotator in Awake.
        /// </summary>
        private const float MinYAngle = -30f;
        private const float MaxYAngle = 15f;
        private const float FieldOfViewChangeSpeed = 8f;

        private bool _activeLateUpdate;
        private float _targetCameraFieldOfView;
        private Quaternion _rotation;
        private TransformRotator _transformRotator;

        /// <summary>
        /// Holds the running recoil coroutine, or null when idle; its completion callback clears
        /// it.
        /// </summary>
        private IEnumerator _coroutineShotUp;
        private Vector3 _shotUpStartRotation;

        private IBinder<ECameraLogicUnit> _binder;

        private float ShotUpDurationShift = 0.04f;
        private float ShotUpDurationRevers = 0.25f;
        /// <summary>
        /// Recoil offsets in degrees: x is picked between -1 and -4 and y between -1 and 1. Z stays
        /// 0, so there is no roll.
        /// </summary>
        Vector3 _shotUpShiftMin = new Vector3(-1, -1, 0);
        Vector3 _shotUpShiftMax = new Vector3(-4, 1, 0);
        
        private void Awake()
        {
            _transformRotator = new TransformRotator(transform, -Vector3.right, true);
            _transformRotator.SetClamp(MinYAngle, MaxYAngle);
            // The starting target equals the current field of view, so LateUpdate changes nothing
            // until SetFovParams gives a new target.
            _targetCameraFieldOfView = Camera.main.fieldOfView;
        }

        public void BinderInitialize(IBinder<ECameraLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerVector2(ECameraLogicUnit.SetAimDirection, SetAimDirection);
            _binder.AddListenerVector3(ECameraLogicUnit.SetRotation, SetRotation);
            _binder.AddListenerVector2(ECameraLogicUnit.SetFovParams, SetFovParams);
            _binder.AddListenerObject(ECameraLogicUnit.SetCameraParent, SetCameraParent);
            _binder.AddListenerObject(ECameraLogicUnit.SetLateUpdateState, SetLateUpdateState);
            _binder.AddListenerObject(ECameraLogicUnit.ShotUp, ShotUp);
            _binder.AddListenerObject(ECameraLogicUnit.SetNearCamera, SetNearCamera);
        }
        
        private void ShotUp(object someObject)
        {
            Vector2 randomShift = new Vector2(UnityEngine.Random.Range(_shotUpShiftMin.x, _shotUpShiftMax.x), UnityEngine.Random.Range(_shotUpShiftMin.y, _shotUpShiftMax.y));

            // A shot during a running kick stops it and restores the rotation saved at its start.
            // Otherwise the new kick would save a mid-kick rotation as its base, and the camera
            // would drift away from its rest pose.
            if (_coroutineShotUp != null)
            {
                StopCoroutine(_coroutineShotUp);
                Camera.main.transform.localRotation = Quaternion.Euler(_shotUpStartRotation);
            }

            _coroutineShotUp = ShotUpCoroutine(randomShift, () =>
            {
                _coroutineShotUp = null;
            });

            StartCoroutine(_coroutineShotUp);
        }

        /// <summary>
        /// The Vector2 shift arrives widened, with z = 0. The nested enumerators yielded from a
        /// Unity coroutine run to completion in turn, so the snap-out plays before the ease-back.
        /// </summary>
        IEnumerator ShotUpCoroutine(Vector3 shutUpShift, System.Action onComplited)
        {
            _shotUpStartRotation = Camera.main.transform.localRotation.eulerAngles;
            Vector3 startPosition = _shotUpStartRotation;
            Vector3 shiftPosition = startPosition + shutUpShift;

            yield return ShotUpShiftCoroutine(startPosition, shiftPosition, ShotUpDurationShift);
            yield return ShotUpReverseCoroutine(shiftPosition, startPosition, ShotUpDurationRevers);

            onComplited?.Invoke();
        }

        IEnumerator ShotUpShiftCoroutine(Vector3 from, Vector3 to, float duration)
        {
            float counterTime = 0;

            while (counterTime < duration)
            {
                // t passes 1 on the last frame, but Vector3.Lerp clamps it, so the kick ends
                // exactly on the shifted angles.
                float delta = (counterTime += Time.deltaTime) / duration;
                Camera.main.transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, delta));
                yield return null;
            }
        }

        IEnumerator ShotUpReverseCoroutine(Vector3 from, Vector3 to, float duration)
        {
            float counterTime = 0;

            float reverseTime;

            while (counterTime < duration)
            {
                // Squaring the remaining fraction gives an ease-out return. Halfway through the
                // time, (1 - 0.5)² = 0.25, so the camera is still a quarter of the way from rest
                // toward the kick.
                reverseTime = 1 - (counterTime += Time.deltaTime) / duration;
                float delta = reverseTime * reverseTime;
                Camera.main.transform.localRotation = Quaternion.Euler(Vector3.Lerp(to, from, delta));
                yield return null;
            }
        }

        /// <summary>
        /// x is the target field of view and y the main camera's local height. The height is
        /// applied at once, while the field of view is eased in LateUpdate.
        /// </summary>
        private void SetFovParams(Vector2 vector2)
        {
            _targetCameraFieldOfView = vector2.x;
            Camera.main.transform.localPosition = new Vector3(0, vector2.y, 0);
        }

        private void SetLateUpdateState(object someObject)
        {
            _activeLateUpdate = (bool)someObject;
            
            if (_activeLateUpdate)
            {
                transform.localPosition = Vector3.zero;
                transform.localRotation = _rotation;
            }
        }
        
        private void SetCameraParent(object someObject)
        {
            Transform parent = (Transform) someObject;
            Camera.main.transform.SetParent(parent);
        }

        private void SetAimDirection(Vector2 direction)
        {
            // Only y is used. The rotator applies the pitch limits and returns the local rotation,
            // which is cached for SetLateUpdateState.
            _rotation = _transformRotator.Rotate(direction.y);
            transform.localRotation = _rotation;
        }

        private void SetRotation(Vector3 eulerAngles)
        {
            _rotation = Quaternion.Euler((new Vector3(eulerAngles.x, 0, 0)));
            transform.localRotation = _rotation;

            _transformRotator.UpdateAngles();
        }
        
        private void SetNearCamera(object someObject)
        {
            float cameraNearClipPlane = (float) someObject;
            Camera.main.nearClipPlane = cameraNearClipPlane;
        }
        
        private void LateUpdate()
        {
            if (_activeLateUpdate)
            {
                if(Camera.main.fieldOfView != _targetCameraFieldOfView)
                {
                    // Eases exponentially with t = deltaTime × 8. At 60 fps t ≈ 0.133, so moving
                    // from 60 toward 40 gives about 57.3 on the first frame, and each frame closes
                    // about 13% of the remaining gap.
                    Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, _targetCameraFieldOfView,
                        Time.deltaTime * FieldOfViewChangeSpeed);
                }
            }
        }

        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
