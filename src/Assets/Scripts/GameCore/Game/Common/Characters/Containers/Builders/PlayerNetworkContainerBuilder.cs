/*
 * Attaches Photon networking components to a player's view object and links them to the player.
 * The model sync component joins the PhotonView's observed list and then gets five handler pairs.
 * In each pair, one lambda reads a value from the player and the other writes a received value
 * back into the model: hp, velocity, move direction, position and look point. The components are
 * then stored in the player's NetworkContainer, with the view's owner id as the network id, and
 * the RPC controller receives the player last. The view object must already carry a PhotonView.
 */
using Network.Interfaces;
using Network.PhotonCloud;
using ShooterEngine.GameCore.Game.Common.Characters.Containers.Builders.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Views;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Characters.Containers.Builders
{
    public class PlayerNetworkContainerBuilder : IPlayerNetworkContainerBuilder
    {
        public void BuildNetworkWithPlayer(IPlayer player, GameObject playerView)
        {
            var photonView = playerView.GetComponent<PhotonView>();
            var modelSync = playerView.AddComponent<PhotonModelSync>();
            var rpcController = playerView.AddComponent<PhotonRPCController>();
            var networkPlayerProperties = playerView.AddComponent<PhotonPlayerProperties>();
            
            photonView.ObservedComponents.Add(modelSync);
            if (player.IsLocal)
            {
                networkPlayerProperties.ClearProperties();
            }
            
            BuildNetworkModelSyncPlayer(modelSync, player);

            player.NetworkContainer.SetNetworkId(photonView.ownerId);
            player.NetworkContainer.SetNetworkRpcController(rpcController);
            player.NetworkContainer.SetNetworkModelSync(modelSync);
            player.NetworkContainer.SetNetworkPlayerProperties(networkPlayerProperties);
            
            rpcController.SetPlayer(player);
        }

        private void BuildNetworkModelSyncPlayer(INetworkModelSync networkModelSync, IPlayer player)
        {
            networkModelSync.AddHandler
            (
                new SyncHandler
                (
                    () => { return player.Model.Hp; },
                    (hp, timestamp) => { player.Model.SetHp((int)hp); }
                )
            );
            
            networkModelSync.AddHandler
            (
                new SyncHandler
                (
                    () => { return player.Model.Velocity; },
                    (vector, timestamp) => { player.Model.SetVelocity((Vector3)vector); }
                )
            );
            
            networkModelSync.AddHandler
            (
                new SyncHandler
                (
                    () => { return player.Model.MoveDirection; },
                    (vector, timestamp) => { player.Model.SetMoveDirection((Vector2)vector);}
                )
            );
            
            networkModelSync.AddHandler
            (
                new SyncHandler
                (
                    () => { return player.Position; },
                    (vector, timestamp) =>
                    {
                        // Lag is the absolute gap between the current network time and the
                        // timestamp passed in with the value.
                        var lag = Mathf.Abs((float) (PhotonNetwork.time - timestamp));
                        // Extrapolates the received position along twice the model's current
                        // velocity, capped at length 5, times the lag. For example, velocity
                        // (3,0,0) doubles to (6,0,0) and is capped to (5,0,0), so a lag of 0.1
                        // moves the position 0.5 along x.
                        var playerPosition = (Vector3) vector + Vector3.ClampMagnitude(player.Model.Velocity * 2f, 5) * lag;
                        player.Model.SetPosition(playerPosition, true);
                    }
                )
            );
              
            networkModelSync.AddHandler
            (
                new SyncHandler
                (
                    () => { return player.Model.LookPoint; },
                    (lookPoint, lag) => { player.Model.SetLookPoint((Vector3)lookPoint); }
                )
            );
        }
    }
}
