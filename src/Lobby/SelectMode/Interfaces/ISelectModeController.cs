/*
 * Defines the mode selection window. A callback receives the EGameMode to start, and each mode's
 * visibility can be switched with SetGameModeVisible.
 */
using System;
using Engine.Extensions.WindowController.Interfaces;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Lobby.SelectMode.Enums;
using ShooterEngine.General.Enums;

namespace ShooterEngine.GameCore.Lobby.SelectMode.Interfaces
{
    public interface ISelectModeController : ILogic<ESelectModeLogicUnit>, IWindow
    {
        void SetOnStartGameCallback(Action<EGameMode> onStartGame);

        void SetGameModeVisible(EGameMode gameMode, bool isVisible);
    }
}
