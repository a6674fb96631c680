/*
 * Commands for the mode selection window: the visibility of the polygon, deathmatch and survival
 * modes, their button presses, close, show and close.
 */
namespace ShooterEngine.GameCore.Lobby.SelectMode.Enums
{
    public enum ESelectModeLogicUnit
    {
        SetPolygonModeVisible,
        SetDeathmatchModeVisible,
        SetSurvivalModeVisible,
        SurvivalButtonPress,
        DeathmatchButtonPress,
        PolygonButtonPress,
        CloseButtonPress,
        Show,
        Close,
    }
}
