/*
 * Defines the disposable bank shop window, which takes EShopBankLogicUnit commands and needs
 * Initialization.
 */
using System;
using Engine.Extensions.WindowController.Interfaces;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Lobby.Shop.Bank.Enums;

namespace ShooterEngine.GameCore.Lobby.Shop.Bank.Interfaces
{
    public interface IShopBankController : ILogic<EShopBankLogicUnit>, IWindow, IDisposable
    {
        void Initialization();
    }
}
