/*
 * Defines a camera controller for the airplane stage that also accepts EAirplaneCameraLogicUnit
 * commands. It is aimed with a 2D direction and turned with a 3D rotation.
 */
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.CameraControllerSwitcher.Interfaces;
using ShooterEngine.GameCore.Game.Survival.Landing.Airplane.Enums;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Survival.Landing.Airplane.Interfaces
{
    public interface IAirplaneCameraController : ICameraController, ILogic<EAirplaneCameraLogicUnit>
    {
        void SetAimDirection(Vector2 direction);
        void SetRotation(Vector3 rotation);
    }
}
