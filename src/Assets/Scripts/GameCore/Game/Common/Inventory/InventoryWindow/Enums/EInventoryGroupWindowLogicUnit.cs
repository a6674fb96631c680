/*
 * Generic inventory group window units, numbered 0 to 5. Compared with the weapon variant, it has
 * SetItemCount and has no weapons text update.
 */
namespace ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.Enums
{
    #region Usings
    using Engine.LBV.Components;
    #endregion

    public enum EInventoryGroupWindowLogicUnit
    {
        [LogicUnit]
        InitializeView = 0,

        [LogicUnit]
        RemoveItemFromView = 1,

        [LogicUnit]
        SetItem = 2,

        [LogicUnit]
        SetItemCount = 3,

        [LogicUnit]
        Transpose = 4,

        [LogicUnit]
        ResetDragState = 5,
    }
}
