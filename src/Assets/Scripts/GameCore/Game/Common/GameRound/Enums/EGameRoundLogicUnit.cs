/*
 * Round logic units: SetTimeLeft at 0 and SetAnimationLevel at 1.
 */
namespace ShooterEngine.GameCore.Game.Common.GameRound.Enums
{
    #region Usings
    using Engine.LBV.Components;
    #endregion

    public enum EGameRoundLogicUnit
    {
        [LogicUnit]
        SetTimeLeft = 0,

        [LogicUnit]
        SetAnimationLevel = 1,
    }
}
