/*
 * Defines the disposable room creator window. Its callback receives a string and the chosen
 * EGameMode when a room is created.
 */
using System;
using Engine.Extensions.WindowController.Interfaces;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Lobby.RoomCreator.Enums;
using ShooterEngine.General.Enums;

namespace ShooterEngine.GameCore.Lobby.RoomCreator.Interfaces
{
    public interface IRoomCreatorController : ILogic<ERoomCreatorLogicUnit>, IWindow, IDisposable
    {
        void SetOnCreateRoom(Action<string, EGameMode> callback);
    }
}
