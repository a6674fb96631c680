/*
 * Commands for the parachute logic: timer setup, destruction, position from the view and parachute
 * opening.
 */
namespace ShooterEngine.GameCore.Game.Survival.Landing.Parachute.Enums
{
    public enum EParachuteControllerLogicUnit
    {
        InitializeTimer,
        Destroy,
        SetPositionFromView,
        ParashuteOpened,
    }
}
