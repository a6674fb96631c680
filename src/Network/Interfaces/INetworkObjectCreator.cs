/*
 * Creates a networked GameObject from a path at a given position and rotation.
 */
using UnityEngine;

namespace Network.Interfaces
{
    public interface INetworkObjectCreator
    {
        GameObject Instantiate(string path, Vector3 position, Quaternion rotation, int group);
    }
}
