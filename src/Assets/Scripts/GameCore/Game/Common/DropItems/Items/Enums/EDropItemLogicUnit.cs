/*
 * Logic units for a drop item, numbered 0 to 2; SetPosition and Destroy share their names with
 * methods of IDropItem.
 */
namespace ShooterEngine.GameCore.Game.Common.DropItems.Items.Enums
{
    #region Usings
    using Engine.LBV.Components;
    #endregion

    public enum EDropItemLogicUnit
    {
        [LogicUnit]
        SetPosition = 0,

        [LogicUnit]
        SetDropItemToView = 1,

        [LogicUnit]
        Destroy = 2,
    }
}
