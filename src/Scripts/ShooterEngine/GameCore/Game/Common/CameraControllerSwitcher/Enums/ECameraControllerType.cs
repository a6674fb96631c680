/*
 * The camera modes that a camera controller switcher can register and switch between.
 */
namespace ShooterEngine.GameCore.Game.Common.CameraControllerSwitcher.Enums
{
    public enum ECameraControllerType
    {
        FirstPerson,
        ThirdPerson,
        FollowingCamera,
        AirplaneCamera
    }
}
