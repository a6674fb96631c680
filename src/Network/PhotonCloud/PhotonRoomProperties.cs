/*
 * Binds PhotonProperties to the current room's custom properties. Outside a room, reads return
 * null and writes do nothing. Room property change messages feed the per-key subscribers.
 */
using ExitGames.Client.Photon;

namespace Network.PhotonCloud
{
    public class PhotonRoomProperties : PhotonProperties
    {
        protected override Hashtable Properties => PhotonNetwork.room?.CustomProperties;

        protected override void SetProperties(Hashtable properties)
        {
            PhotonNetwork.room?.SetCustomProperties(properties);
        }

        private void OnPhotonCustomRoomPropertiesChanged(Hashtable propertiesThatChanged)
        {
            OnPropertiesChanged(propertiesThatChanged);
        }
    }
}
