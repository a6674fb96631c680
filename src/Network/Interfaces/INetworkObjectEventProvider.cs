/*
 * Notifies listeners when a networked object is created or destroyed, passing the object.
 */
using System;
using UnityEngine;

namespace Network.Interfaces
{
    public interface INetworkObjectEventProvider
    {
        event Action<string, GameObject> OnNetworkObjectCreated;

        event Action<GameObject, int, bool> OnNetworkOjectDestroyed;
    }
}
