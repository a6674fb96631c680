/*
 * Declares a player as a character with a network id, a network container and an avatars
 * container. Its Build step takes the character storage and returns an IPlayer.
 */
using System;
using ShooterEngine.GameCore.Game.Common.Characters.Containers.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using ShooterEngine.General.Interfaces;
using Network.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces
{   
    public interface IPlayer : ICharacter, IHavePosition, IDisposable
    {
        /// <summary>
        /// A separate value from the Id inherited from ICharacter.
        /// </summary>
        int NetworkdId { get; }        
        INetworkContainer NetworkContainer { get; }
        IAvatarsContainer AvatarsContainer { get; }        

        IPlayer Build(CharacterStorage.Interfaces.ICharactersStorage charactersStorage);        
    }
}
