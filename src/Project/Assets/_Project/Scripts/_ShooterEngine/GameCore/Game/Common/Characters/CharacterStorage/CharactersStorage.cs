/*
 * Keeps the registry of characters in the match, with a second list for those that are also
 * players, and reports membership changes through events. Adding or removing a character ignores
 * duplicates and missing entries. Only when the list really changes does it raise OnChange,
 * followed by the character-specific event. The player list is updated and announced separately by
 * a type check. Lookups scan in insertion order and return null when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;


namespace ShooterEngine.GameCore.Game.Common.Characters.CharacterStorage
{
    public class CharactersStorage : ICharactersStorage
    {
        private readonly IList<ICharacter> _characters;
        private readonly IList<IPlayer> _players;

        public CharactersStorage()
        {
            _characters = new List<ICharacter>();
            _players = new List<IPlayer>();
        }
        
        public event Action OnChange;
        public event StorageCharacterAction OnAddCharacter;
        public event StorageCharacterAction OnRemoveCharacter;
        public event StoragePlayerAction OnAddPlayer;
        public event StoragePlayerAction OnRemovePlayer;

        public int CharactersCount => _characters.Count;

        public int PlayersCount => _players.Count;

        public void AddCharacter(ICharacter character)
        {
            // Null is rejected with an exception before any list or event is touched.
            if (character == null) 
                throw new Exception($"Error. Player should not be null");

            if (!_characters.Contains(character))
            {
                _characters.Add(character);
                OnChange?.Invoke();
                OnAddCharacter?.Invoke(character);
            }

            // Runs even when the character was already stored, but its own Contains check keeps a
            // player from being added or announced twice.
            CheckAddPlayer(character);
        }
        
        private void CheckAddPlayer(ICharacter character)
        {
            if (character is IPlayer player)
            {
                if (!_players.Contains(player))
                {
                    _players.Add(player);
                    OnAddPlayer?.Invoke(player);
                }
            }
        }
        
        public void RemoveCharacter(ICharacter character)
        {
            if (character == null) 
                throw new Exception($"Error. Player should not be null");

            if (_characters.Contains(character))
            {
                _characters.Remove(character);
                OnChange?.Invoke();
                OnRemoveCharacter?.Invoke(character);
            }

            // Like the add path, this runs whether or not the character was in the list, and the
            // player's own Contains check guards the removal.
            CheckRemovePlayer(character);
        }
        
        private void CheckRemovePlayer(ICharacter character)
        {
            if (character is IPlayer player)
            {
                if (_players.Contains(player))
                {
                    _players.Remove(player);
                    OnRemovePlayer?.Invoke(player);
                }
            }
        }

        /// <summary>
        /// Returns the backing list itself rather than a copy, so callers see later additions and
        /// removals. Adding or removing while a caller enumerates it makes that enumeration throw.
        /// </summary>
        public IEnumerable<ICharacter> GetCharacters()
        {
            return _characters;
        }
        
        public IEnumerable<IPlayer> GetPlayers()
        {
            return _players;
        }

        public ICharacter GetCharacterById(int id)
        {
            // Returns the first character with the id, or null. With duplicate ids, only the
            // earliest added is found.
            return _characters.FirstOrDefault(p => p.Id == id);
        }
        
        public ICharacter GetLocalCharacter()
        {
            // Only a character that is local and not a bot qualifies; the result is null until
            // such a character is added.
            return _characters.FirstOrDefault(p => p.IsLocal && !p.IsBot);
        }

        /// <summary>
        /// Subscribers are cleared first, so emptying the lists afterwards raises no remove events.
        /// </summary>
        public void Dispose()
        {
            OnChange = null;
            OnAddCharacter = null;
            OnRemoveCharacter = null;
            OnAddPlayer = null;
            OnRemovePlayer = null;

            _characters.Clear();
            _players.Clear();
        }
    }
}
