/*
 * Commands for the lobby windows: selecting a button, the coming soon press, and opening and
 * closing.
 */
namespace ShooterEngine.GameCore.Lobby.LobbyWindows.Enums
{
    public enum ELobbyWindowsLogicUnit
    {
        SelectButtonPressed,
        SelectButton,
        CommingSoonPressed,
        Open,
        Close,
    }
}
