/*
 * Weapon group window logic units, numbered 0 to 5. Transpose is 3 here but 4 in
 * EInventoryGroupWindowLogicUnit, so the two enums do not line up by value.
 */
namespace ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.Enums
{
    #region Usings
    using Engine.LBV.Components;
    #endregion

    public enum EInventoryGroupWeaponWindowLogicUnit
    {
        [LogicUnit]
        InitializeView = 0,

        [LogicUnit]
        SetWeapon = 1,

        [LogicUnit]
        RemoveWeaponFromView = 2,

        [LogicUnit]
        Transpose = 3,

        [LogicUnit]
        UpdateWeaponsText = 4,

        [LogicUnit]
        ResetDragState = 5,
    }
}
