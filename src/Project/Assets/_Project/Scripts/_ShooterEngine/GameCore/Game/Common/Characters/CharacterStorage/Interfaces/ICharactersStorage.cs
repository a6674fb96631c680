/*
 * Declares a disposable store of characters and players with a count for each. It offers
 * enumeration, lookup by id and a getter for the local character. It raises events for any change
 * and for each character or player that is added or removed.
 */
using System;
using System.Collections.Generic;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.Characters.CharacterStorage.Interfaces
{
    /// <summary>
    /// These delegates give the add and remove events a typed character or player argument.
    /// </summary>
    public delegate void StorageCharacterAction(ICharacter character);
    public delegate void StoragePlayerAction(IPlayer player);

    public interface ICharactersStorage : IDisposable
    {
        int CharactersCount { get; }
        int PlayersCount { get; }
        
        void AddCharacter(ICharacter character);
        void RemoveCharacter(ICharacter character);
        IEnumerable<ICharacter> GetCharacters();
        IEnumerable<IPlayer> GetPlayers();
        ICharacter GetLocalCharacter();
        ICharacter GetCharacterById(int id);

        event Action OnChange;
        event StorageCharacterAction OnAddCharacter;
        event StorageCharacterAction OnRemoveCharacter;
        event StoragePlayerAction OnAddPlayer;
        event StoragePlayerAction OnRemovePlayer;
    }
}
