/*
 * Joins an existing room by id and reports success.
 */
using System;

namespace Network.Interfaces
{
    public interface INetworkRoomJoiner<TGameMode>
    {
        void JoinToRoom(string roomId, Action<bool> onComplete);
    }
}
