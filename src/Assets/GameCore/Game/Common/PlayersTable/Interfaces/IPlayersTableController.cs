/*
 * Declares a players-table window controller that is also disposable. It takes an onClose callback
 * and refreshes through UpdatePlayersTable.
 */
using System;
using Engine.Extensions.WindowController.Interfaces;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.PlayersTable.Enums;

namespace ShooterEngine.GameCore.Game.Common.PlayersTable.Interfaces
{
    public interface
        IPlayersTableController : ILogic<EPlayersTableLogicUnit>, IDisposable, IWindow
    {
        void SetOnClose(Action onClose);

        void UpdatePlayersTable();
    }
}
