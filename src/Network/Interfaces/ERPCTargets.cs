/*
 * Chooses whether an RPC reaches every client or only the other clients.
 */
namespace Network.Interfaces
{
    public enum ERPCTargets
    {
        All,
        Others
    }
}
