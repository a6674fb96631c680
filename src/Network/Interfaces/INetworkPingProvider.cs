/*
 * Reports the current ping and measures pings for several regions asynchronously within a timeout.
 */
using System;
using System.Collections.Generic;

namespace Network.Interfaces
{
    public interface INetworkPingProvider<TRegion>
    {
        int GetPing();

        void GetPings(TRegion[] regions, Action<IDictionary<TRegion, int>> onComplete, float timeout);
    }
}
