/*
 * Main menu buttons that callbacks can subscribe to: start game and bank.
 */
namespace ShooterEngine.GameCore.Lobby.MainMenu.Enums
{
    public enum EMainMenuButton
    {
        StartGame,
        Bank
    }
}
