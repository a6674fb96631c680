/*
 * Defines the lobby windows host. It is both a window and an ELobbyWindowsLogicUnit logic, and it
 * switches to a given lobby window type.
 */
using Engine.Extensions.WindowController.Interfaces;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Lobby.Enums;
using ShooterEngine.GameCore.Lobby.LobbyWindows.Enums;

namespace ShooterEngine.GameCore.Lobby.LobbyWindows.Interfaces
{
    public interface ILobbyWindowsController : ILogic<ELobbyWindowsLogicUnit>, IWindow
    {
        void SelectWindow(ELobbyWindowType windowType);
    }
}
