/*
 * Logic units for the lobby player info, one for each action it supports.
 */
namespace ShooterEngine.GameCore.Lobby.PlayerInfo.Enums
{
    public enum ELobbyPlayerInfoLogicUnit
    {
        SetNickname,
        SetDanger,
        SetTranslator,
        Retranslate,
    }
}
