/*
 * Two phases of a weapon reload: started and done.
 */
namespace ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Enums
{
    public enum EReloadState
    {
        Start,
        Done,
    }
}
