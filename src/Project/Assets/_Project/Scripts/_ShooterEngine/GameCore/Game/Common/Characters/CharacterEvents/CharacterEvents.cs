/*
 * Adapts the character storage into join, exit and kill events. Initialize first replays every
 * character already stored as a join, then subscribes to the storage's add and remove events, so
 * characters stored before Initialize still produce joins. For each joined character it hooks the
 * model's death event and translates the damage owner id and assist ids into character objects
 * before raising OnKill.
 */
using System.Linq;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterEvents.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Enums;
using Interfaces_ICharacter = ShooterEngine.GameCore.Game.Common.Characters.Interfaces.ICharacter;


namespace ShooterEngine.GameCore.Game.Common.Characters.CharacterEvents
{
    public class CharacterEvents : ICharacterEvents
    {
        private readonly ICharactersStorage _charactersStorage;

        public CharacterEvents(ICharactersStorage charactersStorage)
        {
            _charactersStorage = charactersStorage;
        }

        public event CharacterEventDelegate OnCharacterJoin;
        public event CharacterEventDelegate OnCharacterExit;
        public event CharacterKillDelegate OnKill;

        public void Initialize()
        {
            foreach (var character in _charactersStorage.GetCharacters())
                CharactersStorageOnAddCharacter(character);

            _charactersStorage.OnAddCharacter += CharactersStorageOnAddCharacter;
            _charactersStorage.OnRemoveCharacter += CharactersStorageOnRemoveCharacter;
        }

        private void CharactersStorageOnAddCharacter(Interfaces_ICharacter character)
        {
            OnCharacterJoin?.Invoke(character);

            // The fifth argument, the weapon id passed by the model, is not forwarded to Kill, and
            // the model's damage-type and weapon-type order is reordered for Kill's signature.
            character.Model.OnDie += (hitType, damageType, weaponType, damageOwnerId, weaponNameHashCode, assists) =>
            {
                Kill(character, hitType, damageType, weaponType, damageOwnerId, assists);
            };
        }

        private void CharactersStorageOnRemoveCharacter(Interfaces_ICharacter character)
        {
            OnCharacterExit?.Invoke(character);
        }

        private void Kill(ICharacter killed, Characters.Avatars.Enums.EHitType hitType, Characters.Avatars.Enums.EDamageType damageType,
            EWeaponType weaponType, int damageOwnerId, int[] assists)
        {
            // killer is null when damageOwnerId matches no stored character; subscribers must
            // handle that case.
            var killer = _charactersStorage.GetCharacterById(damageOwnerId);
            // Select is lazy, so assist ids are looked up in storage only when a subscriber
            // enumerates the sequence, and unknown ids become null entries.
            var assistsCharacters = assists.Select(a => _charactersStorage.GetCharacterById(a));

            OnKill?.Invoke(killer, killed, assistsCharacters, hitType, weaponType, damageType);
        }

        /// <summary>
        /// Unsubscribes from storage and drops all of this object's subscribers. Handlers already
        /// attached to character models' OnDie stay in place.
        /// </summary>
        public void Dispose()
        {
            _charactersStorage.OnAddCharacter -= CharactersStorageOnAddCharacter;
            _charactersStorage.OnRemoveCharacter -= CharactersStorageOnRemoveCharacter;

            OnCharacterJoin = null;
            OnCharacterExit = null;
            OnKill = null;
        }
    }
}
