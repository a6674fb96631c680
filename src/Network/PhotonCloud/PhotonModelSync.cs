/*
 * Streams the registered SyncHandlers through Photon's view serialization. When writing, it sends
 * each handler's current value. When reading, it passes each received value and the message
 * timestamp to the matching handler.
 */
using System.Collections.Generic;
using Network.Interfaces;

namespace Network.PhotonCloud
{
    public class PhotonModelSync : Photon.MonoBehaviour, INetworkModelSync, IPunObservable
    {
        private readonly List<SyncHandler> _handlers = new List<SyncHandler>();

        public void AddHandler(SyncHandler handler)
        {
            _handlers.Add(handler);
        }

        public void Dispose()
        {
            _handlers.Clear();
        }

        public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
        {
            // Values are matched to handlers by position in the stream. Sender and receiver must
            // therefore register the same handlers in the same order.
            foreach (var handler in _handlers)
            {
                if (stream.isWriting)
                {
                    stream.SendNext(handler.GetValue());
                }
                else
                {
                    handler.SetValue(stream.ReceiveNext(), info.timestamp);
                }
            }
        }
    }
}
