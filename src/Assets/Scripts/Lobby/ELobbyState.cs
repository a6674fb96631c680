/*
 * Lobby state, which is either Normal or Blocked.
 */
namespace ShooterEngine.GameCore.Lobby
{
    public enum ELobbyState
    {
        Normal,
        Blocked
    }
}
