/*
 * Raises byte-coded events to a target group. Receive notifications are split by whether the
 * content is a byte-keyed dictionary. Player join, leave and master change events carry the player
 * id.
 */
using System;
using System.Collections.Generic;

namespace Network.Interfaces
{
    public interface INetworkEventSystem
    {
        event Action<byte, object, int> OnReciveEvent;

        event Action<byte, IDictionary<byte, object>, int> OnReciveDictionaryEvent;

        event Action<int> OnPlayerConnected;

        event Action<int> OnPlayerDisconnected;

        event Action<int> OnChangeMaster;

        bool LocalPlayerIsMaster { get; }

        void RaiseEvent(byte eventCode, object content, ETargetGroup targetGroup);

        void MasterRaiseEvent(byte eventCode, object content, ETargetGroup targetGroup);
    }
}
