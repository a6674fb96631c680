/*
 * Holds the single logic unit of the damage indicator, ShowHit, fixed at value 0.
 */
namespace ShooterEngine.GameCore.Game.Common.DamageIndicator.Enums
{
    #region Usings
    using Engine.LBV.Components;
    #endregion

    public enum EDamageIndicatorLogicUnit
    {
        [LogicUnit]
        ShowHit = 0,
    }
}
