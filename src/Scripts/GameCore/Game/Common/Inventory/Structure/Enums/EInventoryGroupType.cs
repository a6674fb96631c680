/*
 * Names the kinds of group an inventory is divided into.
 */
namespace ShooterEngine.GameCore.Game.Common.Inventory.Structure.Enums
{
    public enum EInventoryGroupType
    {
        Backpack,
        Weapons,
        Armory,
        QuickToolbar,
    }
}
