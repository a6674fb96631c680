/*
 * Take backpack window logic units, numbered 0 to 5: show, hide, attaching an item view, viewport
 * resize, and the take and close buttons.
 */
namespace ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Enums
{
    #region Usings
    using Engine.LBV.Components;
    using ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Views;
    #endregion

    public enum ETakeBackpackWindowLogicUnit
    {
        [LogicUnit]
        Show = 0,

        [LogicUnit]
        Hide = 1,

        /// <summary>
        /// The only unit whose LogicUnit carries a type, TakeBackpackItemView.
        /// </summary>
        [LogicUnit(typeof(TakeBackpackItemView))]
        AttachObject = 2,

        [LogicUnit]
        UpdateViewportSize = 3,

        [LogicUnit]
        TakeButtonPress = 4,

        [LogicUnit]
        CloseButtonPress = 5,
    }
}
