/*
 * Commands for the airplane camera logic: parenting, aiming, rotation, late-update state and near
 * camera.
 */
namespace ShooterEngine.GameCore.Game.Survival.Landing.Airplane.Enums
{
    public enum EAirplaneCameraLogicUnit
    {
        SetCameraParent,
        SetAimDirection,
        SetRotation,
        SetLateUpdateState,
        SetNearCamera,
    }
}
