/*
 * Builds the SQL lobby filter string used in Photon matchmaking for a game mode and a maximum
 * player count.
 */
using ExitGames.Client.Photon;
using ShooterEngine.General.Enums;

namespace ShooterEngine.GameCore.Lobby.Matchmaking.Interafeces
{
    public interface IMatchmakingRules
    {
        string GetSqlFilter(EGameMode gameMode, int maxPlayers);
    }
}
