/*
 * Aid controller logic units that start and stop the aid button animation, at 0 and 1.
 */
namespace ShooterEngine.GameCore.Game.Common.Inventory.AidKits.Enums
{
    #region Usings

    using Engine.LBV.Components;

    #endregion

    public enum EAidsControllerLogicUnit
    {
        [LogicUnit]
        StartAidButtonAnimation = 0,

        [LogicUnit]
        StopAidButtonAnimation = 1,
    }
}
