/*
 * Logic-unit keys for a per-person results panel: show, close and a shot button press.
 */
namespace ShooterEngine.GameCore.Game.Common.BattleResults.Enums
{
    #region Usings
    using Engine.LBV.Components;
    #endregion

    public enum EBattleResultsPersonLogicUnit
    {
        [LogicUnit]
        Show = 0,

        [LogicUnit]
        Close = 1,

        [LogicUnit]
        ShotButtonPress = 2,
    }
}
