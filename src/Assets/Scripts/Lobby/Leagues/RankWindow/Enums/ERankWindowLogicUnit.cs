/*
 * Commands for the rank window logic. They cover view setup, showing and hiding, and presses on
 * the open, close, reward and danger buttons. Other commands set the danger texts, the reward
 * button state, the current league element and the internal danger visibility.
 */
namespace ShooterEngine.GameCore.Lobby.Leagues.RankWindow.Enums
{
    public enum ERankWindowLogicUnit
    {
        InitializeView,
        Show,
        Hide,
        OpenButtonPress,
        CloseButtonPress,
        RewardButtonPress,
        SetDangerText,
        SetRewardButtonState,
        SetCurrentLeagueElement,
        SetInternalDangerVisible,
        SetInternalDangerText,
        AddDangerButtonPress,
        RemoveDangerButtonPress,
    }
}
