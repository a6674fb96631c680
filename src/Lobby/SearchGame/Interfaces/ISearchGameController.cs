/*
 * Combines the logic-unit contract keyed by ESerchGameLogicUnit with the window contract, and adds
 * no members of its own.
 */
using Engine.Extensions.WindowController.Interfaces;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Lobby.SearchGame.Enums;

namespace ShooterEngine.GameCore.Lobby.SearchGame.Interfaces
{
    public interface ISearchGameController : ILogic<ESerchGameLogicUnit>, IWindow
    {
    }
}
