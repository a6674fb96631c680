/*
 * Creates a named room with map, capacity, game mode, danger and group values, then reports
 * success.
 */
using System;

namespace Network.Interfaces
{
    public interface INetworkRoomCreator<TGameMode>
    {
        void CreateJoinRoom(string roomName, string mapKey, int maxPlayers, TGameMode gameMode, int danger, int abGroup, Action<bool> onComplete);
    }
}
