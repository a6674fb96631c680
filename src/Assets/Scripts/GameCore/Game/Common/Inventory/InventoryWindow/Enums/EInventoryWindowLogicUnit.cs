/*
 * Inventory window logic units, numbered 0 to 9. They cover view setup, button state, four group
 * view setters, and show and hide from the logic and from the view.
 */
namespace ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.Enums
{
    #region Usings
    using Engine.LBV.Components;
    using ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.Views;
    #endregion

    public enum EInventoryWindowLogicUnit
    {
        [LogicUnit]
        InitializeView = 0,

        [LogicUnit]
        SetInventoryButtonState = 1,

        /// <summary>
        /// These four units carry a group view type in LogicUnit; SetBackpackGroupView carries
        /// InventoryGroupAmmoWindowView.
        /// </summary>
        [LogicUnit(typeof(InventoryGroupAmmoWindowView))]
        SetBackpackGroupView = 2,

        [LogicUnit(typeof(InventoryGroupWeaponWindowView))]
        SetWeaponGroupView = 3,

        [LogicUnit(typeof(InventoryGroupArmorWindowView))]
        SetArmorGroupView = 4,

        [LogicUnit(typeof(InventoryGroupAidKitsWindowView))]
        SetAidKitsGroupView = 5,

        [LogicUnit]
        Show = 6,

        [LogicUnit]
        Hide = 7,

        [LogicUnit]
        ShowInventoryFromView = 8,

        [LogicUnit]
        HideInventoryFromView = 9,
    }
}
