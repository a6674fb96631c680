/*
 * Drop item kinds, numbered 0 and 1, read by IDropItem.ItemType and
 * IDropItemMediator.GetCountByType.
 */
namespace ShooterEngine.GameCore.Game.Common.DropItems.Enums
{
    public enum EDropItemType
    {
        WeaponBackpackStart = 0,
        WeaponBackpackPlayer = 1,
    }
}
