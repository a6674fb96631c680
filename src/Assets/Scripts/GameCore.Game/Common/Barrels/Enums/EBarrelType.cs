/*
 * Enumerates barrel kinds; Standard is the only one.
 */
namespace ShooterEngine.GameCore.Game.Common.Barrels.Enums
{
    public enum EBarrelType
    {
        Standard
    }
}
