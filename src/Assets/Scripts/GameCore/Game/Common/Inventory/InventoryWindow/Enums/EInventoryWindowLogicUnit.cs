namespace ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.Enums
{
    #region Usings
    using Engine.LBV.Components;
    #endregion

    public enum EInventoryWindowLogicUnit
    {
        [LogicUnit]
        InitializeView = 0,

        [LogicUnit]
        SetInventoryButtonState = 1,

        [LogicUnit(typeof(IInventoryGroupBackpackWindowLogic))]
        SetBackpackGroupView = 2,

        [LogicUnit(typeof(IInventoryGroupWeaponWindowLogic))]
        SetWeaponGroupView = 3,

        [LogicUnit(typeof(IArmorGroupWindowLogic))]
        SetArmorGroupView = 4,

        [LogicUnit(typeof(IInventoryGroupAidKitWindowLogic))]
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
