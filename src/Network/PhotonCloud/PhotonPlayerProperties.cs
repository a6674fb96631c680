/*
 * Binds PhotonProperties to the custom properties of the owner of this photon view. Change
 * messages are forwarded only for that owner. With no view or no owner, reads return null and
 * writes do nothing.
 */
using ExitGames.Client.Photon;

namespace Network.PhotonCloud
{
    public class PhotonPlayerProperties : PhotonProperties
    {
        protected override Hashtable Properties => photonView?.owner?.CustomProperties;

        protected override void SetProperties(Hashtable properties)
        {
            photonView?.owner?.SetCustomProperties(properties);
        }

        private void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps)
        {
            if (playerAndUpdatedProps[0] == photonView?.owner)
            {
                OnPropertiesChanged((Hashtable)playerAndUpdatedProps[1]);
            }
        }
    }
}
