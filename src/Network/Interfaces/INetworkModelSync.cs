/*
 * Collects SyncHandlers to serialize, and Dispose releases them.
 */
using System;

namespace Network.Interfaces
{
    public interface INetworkModelSync : IDisposable
    {
        void AddHandler(SyncHandler handler);
    }
}
