/*
 * Holds one networked entity's id and its three network collaborators: model sync, RPC controller
 * and properties. Each is written through its own setter and read back through the matching
 * property.
 */
namespace Network.Interfaces
{
    public interface INetworkContainer
    {
        int NetworkdId { get; }

        INetworkModelSync NetworkModelSync { get; }

        INetworkRPCController NetworkRpcController { get; }

        INetworkProperties NetworkPlayerProperties { get; }

        void SetNetworkId(int id);

        void SetNetworkModelSync(INetworkModelSync modelSync);

        void SetNetworkRpcController(INetworkRPCController networkRpcController);

        void SetNetworkPlayerProperties(INetworkProperties networkPlayerProperties);
    }
}
