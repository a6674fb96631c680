/*
 * Keyed shared property store offering read, write, clear and per-key change subscriptions. It
 * also reports whether the local player is master.
 */
using System;

namespace Network.Interfaces
{
    public interface INetworkProperties
    {
        bool LocalPlayerIsMaster { get; }

        object GetProperty(string key);

        void SetProperty(string key, object value);

        void SubscribeChangeProperty(string key, Action onChange);

        void UnSubscribeChangeProperty(string key, Action onChange);

        void ClearProperties();
    }
}
