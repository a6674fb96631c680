/*
 * Exposes PhotonNetwork.time as the shared network clock.
 */
using Network.Interfaces;

namespace Network.PhotonCloud
{
    public class PhotonTimeProvider : INetworkTimeProvider
    {
        public double NetworkTime => PhotonNetwork.time;
    }
}
