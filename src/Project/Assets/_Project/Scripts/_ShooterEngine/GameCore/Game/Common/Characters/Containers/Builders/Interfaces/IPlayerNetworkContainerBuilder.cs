/*
 * Declares a builder that sets up networking for a player from the player and its view GameObject.
 */
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Characters.Containers.Builders.Interfaces
{
    public interface IPlayerNetworkContainerBuilder
    {       
        void BuildNetworkWithPlayer(IPlayer player, GameObject playerView);
    }
}
