/*
 * Defines the rank window, which also takes ERankWindowLogicUnit commands and exposes an
 * Initialize step.
 */
using Engine.Extensions.WindowController.Interfaces;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Lobby.Leagues.RankWindow.Enums;

namespace ShooterEngine.GameCore.Lobby.Leagues.RankWindow.Interfaces
{
    public interface IRankWindowController : ILogic<ERankWindowLogicUnit>, IWindow
    {
        void Initialize();
    }
}
