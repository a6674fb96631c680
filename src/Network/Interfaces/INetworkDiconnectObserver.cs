/*
 * Configures disconnect detection through a callback, a background timeout, and a ping limit
 * paired with how long it may be exceeded.
 */
using System;

namespace Network.Interfaces
{
    public interface INetworkDiconnectObserver
    {
        void SetDisconnectCallback(Action onDisconnect);

        void SetDisconnectBackgroundTimeout(float timeout);

        void SetDisconnectByPingEnable(bool enable);

        void SetMaxPingForDisconnect(int maxPing, float timeout);
    }
}
