/*
 * Jitters the main camera around a saved resting position while a duration received through the
 * binder's Shake signal counts down, then puts it back.
 */
namespace ShooterEngine.GameCore.Game.Common.CameraShaker.Views
{
    using Engine.LBV.Interfaces;
    using Enums;
    using UnityEngine;

    public class CameraShakerView : MonoBehaviour, IView<ECameraShakerLogicUnit>
    {
        #region fields

        private const float ShakeAmount = 0.01f;
        private const float DecreaseFactor = 1f;

        private IBinder<ECameraShakerLogicUnit> _binder;
        private float _shakeDuration;
        private Vector3 _originalPos;

        #endregion fields

        public void BinderInitialize(IBinder<ECameraShakerLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ECameraShakerLogicUnit.Shake, Shake);
        }

        private void Shake(object someObject)
        {
            // The payload must be a boxed float, or the unboxing cast throws.
            var duration = (float)someObject;
            // Saves the resting position only when idle, so a shake arriving mid-shake keeps the
            // unjittered position; its duration replaces what remains.
            if (_shakeDuration <= 0)
            {
                _originalPos = Camera.main.transform.localPosition;
            }

            _shakeDuration = duration;
        }

        private void Update()
        {
            if (_shakeDuration > 0)
            {
                Camera.main.transform.localPosition = _originalPos + (Random.insideUnitSphere * ShakeAmount);
                // With DecreaseFactor 1, a duration of 0.5 ends after half a second.
                _shakeDuration -= Time.deltaTime * DecreaseFactor;

                if (_shakeDuration <= 0)
                {
                    // Clamping and restoring leaves the camera exactly at rest.
                    _shakeDuration = 0f;
                    Camera.main.transform.localPosition = _originalPos;
                }
            }
        }

        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
