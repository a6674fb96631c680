/*
 * Logic unit keys for the players table, including open and close button presses.
 */
namespace ShooterEngine.GameCore.Game.Common.PlayersTable.Enums
{
    public enum EPlayersTableLogicUnit
    {
        Show,
        AddInfo,
        Hide,
        OpenButtonPressed,
        CloseButtonPressed,
        SetNumberOfPlayers
    }
}
