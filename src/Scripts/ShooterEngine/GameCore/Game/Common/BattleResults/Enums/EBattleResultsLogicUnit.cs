/*
 * Logic-unit keys for the battle results window, each tagged LogicUnit. Values 0 to 9 are commands
 * such as show, hide and setting texts or states, and 10 to 13 are button presses.
 */
namespace ShooterEngine.GameCore.Game.Common.BattleResults.Enums
{
    #region Usings
    using Engine.LBV.Components;
    #endregion

    public enum EBattleResultsLogicUnit
    {
        [LogicUnit]
        Show = 0,

        [LogicUnit]
        Hide = 1,

        [LogicUnit]
        SetKillsText = 2,

        [LogicUnit]
        SetRewardText = 3,

        [LogicUnit]
        SetRewardButtonState = 4,

        [LogicUnit]
        OpenRewardWindow = 5,

        [LogicUnit]
        CloseRewardWindow = 6,

        [LogicUnit]
        SetDangerSectionState = 7,

        [LogicUnit]
        SetDangerRewardText = 8,

        [LogicUnit]
        SetTotalDangerText = 9,

        /// <summary>
        /// Values are explicit, so inserting a member does not shift the numbers of the ones after
        /// it.
        /// </summary>
        [LogicUnit]
        OkButtonPress = 10,

        [LogicUnit]
        RewardButtonPress = 11,

        [LogicUnit]
        TakeDoubleRewardButtonPress = 12,

        [LogicUnit]
        CloseButtonPress = 13,
    }
}
