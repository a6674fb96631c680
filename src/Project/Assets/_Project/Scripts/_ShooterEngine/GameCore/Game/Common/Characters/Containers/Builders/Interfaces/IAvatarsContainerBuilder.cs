/*
 * Declares how a player's avatars container is filled from its view GameObject, with separate
 * calls for the local player and remote players.
 */
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Characters.Containers.Builders.Interfaces
{
    public interface IAvatarsContainerBuilder 
    {                
        void BuildLocalAvatarsContainer(IPlayer owner, GameObject ownerView);
        void BuildRemoteAvatarsContainer(IPlayer owner, GameObject ownerView);
    }
}
