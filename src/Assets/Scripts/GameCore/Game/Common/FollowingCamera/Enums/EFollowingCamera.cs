/*
 * Logic units of the following camera: position, rotation and field of view, numbered 0 to 2.
 */
namespace ShooterEngine.GameCore.Game.Common.FollowingCamera.Enums
{
    #region Usings
    using Engine.LBV.Components;
    #endregion

    public enum EFollowingCamera
    {
        [LogicUnit]
        SetPosition = 0,

        [LogicUnit]
        SetRotation = 1,

        [LogicUnit]
        SetFieldOfView = 2,
    }
}
