/*
 * The four item kinds; IInventory exposes one group for each.
 */
namespace ShooterEngine.GameCore.Game.Common.Inventory.Structure.Enums
{
    public enum EInventoryItemType
    {
        Weapon,
        Ammo,
        AidKit,
        Armor,
    }
}
