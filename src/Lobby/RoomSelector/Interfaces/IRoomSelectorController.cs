/*
 * Defines the room selector window, which is also updated each frame. It needs Initialization,
 * refreshes the room list, and joins a room by its string id.
 */
using Engine.Extensions.Unity.Interfaces;
using Engine.Extensions.WindowController.Interfaces;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Lobby.RoomSelector.Enums;

namespace ShooterEngine.GameCore.Lobby.RoomSelector.Interfaces
{
    public interface IRoomSelectorController : ILogic<ERoomSelectorLogicUnit>, IUpdatable, IWindow
    {
        void Initialization();
        void UpdateRooms();
        void JoinInRoom(string roomId);
    }
}
