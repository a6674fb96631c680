/*
 * Covers the connection lifecycle: configure, connect to the name server or a region's game
 * server, or join a named lobby. Each of these reports success or failure through separate
 * callbacks.
 */
using System;

namespace Network.Interfaces
{
    public interface INetworkConnector
    {
        bool JoinedInLobby { get; }

        void Configure(string configPath);

        void ConnectToNameServer(Action onConnected, Action onFail);

        void ConnectToGameServer(CloudRegionCode region, Action onConnected, Action onFail);

        void ConnectAndJoinLobby(string lobbyName, Action onJoined, Action onFail);

        void SetNickname(string nickname);

        void Disconnect();
    }
}
