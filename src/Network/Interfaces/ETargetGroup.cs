/*
 * Receiver group for raised events, which PhotonEventSystem maps onto Photon's ReceiverGroup.
 */
namespace Network.Interfaces
{
    public enum ETargetGroup
    {
        All,
        Others
    }
}
