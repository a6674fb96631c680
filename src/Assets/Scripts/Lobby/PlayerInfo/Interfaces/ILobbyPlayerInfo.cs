/*
 * Defines the disposable lobby player info logic, which shows a nickname and a danger value.
 */
using System;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Lobby.PlayerInfo.Enums;

namespace ShooterEngine.GameCore.Lobby.PlayerInfo.Interfaces
{
    public interface ILobbyPlayerInfo
        : ILogic<ELobbyPlayerInfoLogicUnit>
            , IDisposable
    {
        void SetNickname(string nickname);
        void SetDanger(int danger);
    }
}
