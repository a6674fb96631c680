/*
 * Four states of a backpack item. Their values are implicit, Normal 0 through DisabledSelected 3,
 * so reordering the members changes the numbers.
 */
namespace ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Enums
{
    #region Usings
    using Engine.LBV.Components;
    #endregion

    public enum EInventoryGroupBackpackItemState
    {
        Normal,

        Selected,

        Disabled,

        DisabledSelected,
    }
}
