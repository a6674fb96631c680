/*
 * Creates networked objects by forwarding to PhotonNetwork.Instantiate, and exposes the object
 * creation and destruction events.
 */
using System;
using Network.Interfaces;
using UnityEngine;

namespace Network.PhotonCloud
{
    public class PhotonObjectCreator : INetworkObjectCreator, INetworkObjectEventProvider
    {
        public event Action<string, GameObject> OnNetworkObjectCreated;
        public event Action<GameObject, int, bool> OnNetworkOjectDestroyed;

        public GameObject Instantiate(string path, Vector3 position, Quaternion rotation, int group)
        {
            // The cast to byte wraps values outside 0 to 255; for example, group 256 becomes 0.
            return PhotonNetwork.Instantiate(path, position, rotation, (byte)group);
        }
    }
}
