/*
 * Logic unit keys for the walking camera: setters, direction queries and rotation.
 */
namespace ShooterEngine.GameCore.Game.Common.WalkingCamera.Enums
{
    public enum EWalkingCameraLogicUnit
    {
        SetRotation,
        SetPosition,

        GetDirection,
        GetDirectionFromView,
        Rotate
    }
}
