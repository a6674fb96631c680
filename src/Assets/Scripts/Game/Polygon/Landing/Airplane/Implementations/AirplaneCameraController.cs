/*
 * Forwards airplane camera commands to the bound view by raising one binder event per setter, each
 * under its matching logic-unit key. It keeps no camera state of its own. BinderInitialize must
 * run before any setter, because every setter uses the stored binder.
 */
using ShooterEngine.GameCore.Game.Survival.Landing.Airplane.Enums;
using ShooterEngine.GameCore.Game.Survival.Landing.Airplane.Interfaces;
using Engine.LBV.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Survival.Landing.Airplane.Implementations
{
    public class AirplaneCameraController : IAirplaneCameraController
    {
        private IBinder<EAirplaneCameraLogicUnit> _binder;

        public void BinderInitialize(IBinder<EAirplaneCameraLogicUnit> binder)
        {
            _binder = binder;
        }

        public void SetAimDirection(Vector2 direction)
        {
            _binder.InvokeEvent(EAirplaneCameraLogicUnit.SetAimDirection, direction);
        }

        public void SetRotation(Vector3 rotation)
        {
            _binder.InvokeEvent(EAirplaneCameraLogicUnit.SetRotation, rotation);
        }

        public void SetCameraParent(Transform cameraParent)
        {
            // These values are passed as object to match the AddListenerObject listeners that the
            // camera view registers for these keys. Vectors go through the typed listeners
            // instead.
            _binder.InvokeEvent(EAirplaneCameraLogicUnit.SetCameraParent, (object)cameraParent);
        }

        public void SetNearCamera(float nearCamera)
        {
            _binder.InvokeEvent(EAirplaneCameraLogicUnit.SetNearCamera, (object)nearCamera);
        }

        public void SetLateUpdateState(bool state)
        {
            _binder.InvokeEvent(EAirplaneCameraLogicUnit.SetLateUpdateState, (object)state);
        }
    }
}
