/*
 * Starts a game in the given EGameMode through a single StartGame call.
 */
using ShooterEngine.General.Enums;

namespace ShooterEngine.GameCore.Lobby.StartModeGame.Interfaces
{
    public interface IStartModeGameController
    {
        void StartGame(EGameMode gameMode);
    }
}
