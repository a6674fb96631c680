/*
 * Invokes a named remote procedure on the chosen targets with the given arguments.
 */
namespace Network.Interfaces
{
    public interface INetworkRPCController
    {
        void RPC(string rpcName, ERPCTargets targets, params object[] parameters);
    }
}
