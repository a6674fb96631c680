/*
 * Tracks which characters are alive in a survival match and keeps CurrentAlive equal to the number
 * of tracked characters. Initialize hooks the spawn and death events of present and future
 * characters and starts a two-second delay. CustomUpdate counts that delay down and then runs a
 * one-time scan that adds characters who are live or are the local human player.
 * MaxCharactersCount is only stored here and stays 0 until SetMaxCharactersCount is called.
 */
using System.Collections.Generic;
using System.Linq;
using Engine.Extensions.Unity.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using ShooterEngine.GameCore.Game.Survival.AliveCounterBehavior.Interfaces;

namespace ShooterEngine.GameCore.Game.Survival.AliveCounterBehavior.Implementations
{
    public class AliveCounterBehavior : IAliveCounterBehavior, IUpdatable
    {
        private const float AliveCharactersCountTimerDelay = 2f;

        private readonly ICharactersStorage _charactersStorage;
        private readonly IList<ICharacter> _aliveCharacters;

        /// <summary>
        /// Null once the initial scan has run, which stops CustomUpdate from doing anything
        /// further.
        /// </summary>
        private float? _aliveTimerDelay;

        public AliveCounterBehavior(ICharactersStorage charactersStorage)
        {
            _charactersStorage = charactersStorage;
            _aliveCharacters = new List<ICharacter>();
        }

        public int CurrentAlive { get; private set; }
        public int MaxCharactersCount { get; private set; }
        
        public void Initialize()
        {
            _aliveTimerDelay = AliveCharactersCountTimerDelay;
            foreach (var character in _charactersStorage.GetCharacters())
            {
                OnAddCharacter(character);
            }

            _charactersStorage.OnAddCharacter += OnAddCharacter;
            _charactersStorage.OnRemoveCharacter += OnRemoveCharacter;
        }

        public void SetMaxCharactersCount(int maxCharactersCount)
        {
            MaxCharactersCount = maxCharactersCount;
        }

        public IEnumerable<ICharacter> GetAliveCharacters()
        {
            // Returns the live list itself, so callers see later additions and removals.
            return _aliveCharacters;
        }

        private void StartAliveCharactersCountCalculating()
        {
            foreach (var character in _charactersStorage.GetCharacters())
            {
                // The local non-bot player is counted even if its model is not yet live.
                if (character.Model.IsLive || (character.IsLocal && !character.IsBot))
                {
                    AddToAliveCharactersList(character);
                }
            }
        }

        private void OnAddCharacter(ICharacter character)
        {
            // The handlers are lambdas and are never detached here; a spawn adds the character and
            // a death removes it.
            character.OnSpawn += () => { AddToAliveCharactersList(character); };
            character.OnDie += () => { RemoveFromAliveCharactersList(character); };
        }

        private void OnRemoveCharacter(ICharacter character)
        {
            RemoveFromAliveCharactersList(character);
        }

        private void AddToAliveCharactersList(ICharacter character)
        {
            // The Contains checks keep duplicates out. They also stop CurrentAlive drifting when a
            // spawn, the delayed scan and a removal all report the same character.
            if (!_aliveCharacters.Contains(character))
            {
                _aliveCharacters.Add(character);
                CurrentAlive++;
            }
        }

        private void RemoveFromAliveCharactersList(ICharacter character)
        {
            if (_aliveCharacters.Contains(character))
            {
                _aliveCharacters.Remove(character);
                CurrentAlive--;
            }
        }

        /// <summary>
        /// deltaTime is subtracted on each update; with the 2-second delay and 0.5-second ticks,
        /// the scan runs on the fourth call.
        /// </summary>
        public void CustomUpdate(float deltaTime)
        {
            if (_aliveTimerDelay != null)
            {
                _aliveTimerDelay -= deltaTime;
                if (_aliveTimerDelay != null && _aliveTimerDelay <= 0)
                {
                    _aliveTimerDelay = null;
                    StartAliveCharactersCountCalculating();
                }
            }
        }
    }
}
