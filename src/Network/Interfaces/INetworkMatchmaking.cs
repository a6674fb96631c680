/*
 * Joins a matching room or creates one, and reports success through onComplete.
 */
using System;

namespace Network.Interfaces
{
    public interface INetworkMatchmaking<TGameMode>
    {
        void JoinOrCreateRoom(string mapKey, int maxPlayers, TGameMode gameMode, string sqlFilter, int danger, int abGroup, Action<bool> onComplete);
    }
}
