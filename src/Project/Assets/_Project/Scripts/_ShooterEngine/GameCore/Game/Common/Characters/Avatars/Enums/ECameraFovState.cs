/*
 * Field-of-view modes a camera can switch between.
 */
namespace ShooterEngine.GameCore.Game.Common.Characters.Avatars.Enums
{
    public enum ECameraFovState
    {
        Normal,
        Aiming,
        Sniper
    }
}
