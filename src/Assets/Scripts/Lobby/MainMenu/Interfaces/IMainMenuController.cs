/*
 * Defines the disposable main menu window. It can enable or disable the battle button.
 * SubscribeButtons attaches a callback to an EMainMenuButton, such as StartGame or Bank.
 */
using System;
using Engine.Extensions.WindowController.Interfaces;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Lobby.MainMenu.Enums;

namespace ShooterEngine.GameCore.Lobby.MainMenu.Interfaces
{
    public interface IMainMenuController : ILogic<EMainMenuLogicUnit>, IWindow, IDisposable
    {
        void SetBattleButtonInteractable(bool state);
        void SubscribeButtons(EMainMenuButton inputEvent, Action callback);
    }
}
