/*
 * Logic units that open or close the game search view.
 */
namespace ShooterEngine.GameCore.Lobby.SearchGame.Enums
{
    public enum ESerchGameLogicUnit
    {
        Open,
        Close,
    }
}
