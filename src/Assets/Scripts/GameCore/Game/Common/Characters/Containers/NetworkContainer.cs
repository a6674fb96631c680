/*
 * Holds a player's network state: a local flag fixed at construction, plus the network id, model
 * sync, RPC controller and player properties, each set through its own setter. Until those setters
 * run, the id reads 0 and the three references read null, so readers must run after the network
 * build.
 */
using Network.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.Characters.Containers
{
    public class NetworkContainer : INetworkContainer
    {
        public NetworkContainer(bool isLocal)
        {
            IsLocal = isLocal;
        }
        
        public bool IsLocal { get; }

        #region NetworkId
        
        /// <summary>
        /// The network builder fills this with the PhotonView's owner id.
        /// </summary>
        public int NetworkdId { get; private set; }
        
        public void SetNetworkId(int id)
        {
            NetworkdId = id;
        }

        #endregion

        #region NetworkModelSync

        public INetworkModelSync NetworkModelSync { get; private set; }
        public void SetNetworkModelSync(INetworkModelSync modelSync)
        {
            NetworkModelSync = modelSync;
        }

        #endregion

        #region NetworkRpcController

        public INetworkRPCController NetworkRpcController { get; private set; }
        
        public void SetNetworkRpcController(INetworkRPCController networkRpcController)
        {
            NetworkRpcController = networkRpcController;
        }

        #endregion
        
        #region NetworkPlayerProperties

        public INetworkProperties NetworkPlayerProperties { get; private set; }
        
        public void SetNetworkPlayerProperties(INetworkProperties networkPlayerProperties)
        {
            NetworkPlayerProperties = networkPlayerProperties;
        }

        #endregion
    }
}
