/*
 * Counts down an open timer set by logic, then sends ParashuteOpened and from then on caps the
 * falling speed at FallSpeed. The Destroy message stops both the timer and the cap while the
 * component stays in place.
 */
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Survival.Landing.Parachute.Enums;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Survival.Landing.Parachute.Views
{
    public class ParachuteView : MonoBehaviour, IView<EParachuteControllerLogicUnit>
    {
        private const float FallSpeed = 9.5f;

        /// <summary>
        /// Null means no countdown is running.
        /// </summary>
        private float? _timeToOpen;
        private Rigidbody _rigidbody;
        private IBinder<EParachuteControllerLogicUnit> _binder;

        public void BinderInitialize(IBinder<EParachuteControllerLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EParachuteControllerLogicUnit.InitializeTimer, InitializeTimer);
            _binder.AddListenerObject(EParachuteControllerLogicUnit.Destroy, DestroyParachute);
        }

        private void InitializeTimer(object someObject)
        {
            _timeToOpen = (float)someObject;
        }

        private void DestroyParachute(object someObject)
        {
            _timeToOpen = null;
            _rigidbody = null;
        }

        private void FixedUpdate()
        {
            // The decrement runs only after the null check passes; 1f at a 0.02 fixed step fires
            // after about 50 steps.
            if (_timeToOpen != null && (_timeToOpen -= Time.fixedDeltaTime) <= 0f)
            {
                _timeToOpen = null;
                // Null when no Rigidbody is attached, which keeps the cap below switched off.
                _rigidbody = GetComponent<Rigidbody>();
                _binder.InvokeEvent(EParachuteControllerLogicUnit.ParashuteOpened);
            }

            // Only downward speed beyond 9.5 is clamped: a y of -20 becomes -9.5, while -5 or any
            // upward speed stays as is, and x and z are kept.
            if (_rigidbody != null && _rigidbody.velocity.y < -FallSpeed)
            {
                _rigidbody.velocity = new Vector3(_rigidbody.velocity.x, -FallSpeed, _rigidbody.velocity.z);
            }
        }

        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
