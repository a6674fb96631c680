// Stand-in for PUN classic's small types: the PunRPC attribute, IPunObservable, PhotonMessageInfo, PhotonStream and
// Photon.MonoBehaviour (a MonoBehaviour with its photonView).
using System;
using System.Collections.Generic;

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute
{
}

public interface IPunObservable
{
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}

public struct PhotonMessageInfo
{
    public readonly PhotonPlayer sender;
    public readonly double timestamp;

    internal PhotonMessageInfo(PhotonPlayer player, double timestamp)
    {
        sender = player;
        this.timestamp = timestamp;
    }
}

public class PhotonStream
{
    private readonly Queue<object> _data = new Queue<object>();

    /// <summary>
    /// Never set, so always false; PUN's streams are created either writing or reading.
    /// </summary>
    public bool isWriting { get; }

    public void SendNext(object obj)
    {
        _data.Enqueue(obj);
    }

    public object ReceiveNext()
    {
        return _data.Dequeue();
    }
}

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView => GetComponent<PhotonView>();
    }
}
