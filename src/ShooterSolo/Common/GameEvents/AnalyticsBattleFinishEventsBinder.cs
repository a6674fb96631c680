/*
 * Gathers per-weapon battle analytics for the local player and passes them to the battle-finish
 * controller. Bind stores the player, the character event source and the character storage, then
 * subscribes to them. Shots come from each weapon's OnShot event. Kills come from OnKill. Damage
 * and hits come from every character model's OnTakeDamage event. Kills, damage and hits are all
 * credited to the weapon the local player holds when the event fires.
 */
using System.Collections.Generic;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterEvents.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Enums;
using ShooterEngine.General.AnalyticsEvents.Interfaces;

namespace ShooterEngine.General.AnalyticsEvents.Implementations
{
    public class AnalyticsBattleFinishEventsBinder : IAnalyticsBattleFinishEventsBinder
    {
        private readonly IAnalyticsBattleFinishController _analyticsBattleFinishController;

        private IPlayer _localPlayer;
        private ICharacterEvents _characterEvents;
        private ICharactersStorage _characterStorage;

        public AnalyticsBattleFinishEventsBinder(IAnalyticsBattleFinishController analyticsBattleFinishController)
        {
            _analyticsBattleFinishController = analyticsBattleFinishController;
        }

        /// <summary>
        /// The three fields must be assigned before the helpers run, because each helper reads them
        /// to find what to subscribe to.
        /// </summary>
        public void Bind(IPlayer localPlayer, ICharacterEvents characterEvents, ICharactersStorage charactersStorage)
        {
            _localPlayer = localPlayer;
            _characterEvents = characterEvents;
            _characterStorage = charactersStorage;

            BindLocalPlayer();
            BindCharactersStorage();
            BindCharacterEvents();
        }

        private void BindLocalPlayer()
        {
            // Weapons already in the inventory are hooked here, and weapons added later are hooked
            // through OnAddItem. Each shot adds 1 under that weapon's name, which the lambda reads
            // when it fires.
            foreach (var weapon in _localPlayer.Inventory.Weapons.GetContainsItems())
            {
                weapon.OnShot += () =>
                {
                    _analyticsBattleFinishController.AddUseWeaponShot(weapon.Name, 1);
                };
            }

            _localPlayer.Inventory.Weapons.OnAddItem += LocalPlayerOnAddWeapon;
        }

        private void BindCharactersStorage()
        {
            // Characters already present are subscribed here. OnAddCharacter and OnRemoveCharacter
            // keep the subscriptions in step as characters join or leave.
            foreach (var character in _characterStorage.GetCharacters())
            {
                character.Model.OnTakeDamage += OnTakeDamage;
            }

            _characterStorage.OnAddCharacter += OnAddCharacter;
            _characterStorage.OnRemoveCharacter += OnRemoveCharacter;
        }

        private void BindCharacterEvents()
        {
            _characterEvents.OnKill += OnKill;
        }

        private void OnKill(ICharacter killer, ICharacter killed, IEnumerable<ICharacter> assists, EHitType hitType,
            EWeaponType weaponType, EDamageType damageType)
        {
            // A kill counts only when the local player is the killer, the victim is someone else,
            // and a weapon is held. The kill goes to the held weapon's name, not to the weaponType
            // argument.
            if (killer == _localPlayer && killed != _localPlayer && _localPlayer.WeaponsContainer?.CurrentWeapon != null)
            {
                _analyticsBattleFinishController.AddUseWeaponKill(_localPlayer.WeaponsContainer?.CurrentWeapon.Name, 1);
            }
        }

        private void LocalPlayerOnAddWeapon(IWeapon weapon, int index)
        {
            weapon.OnShot += () =>
            {
                _analyticsBattleFinishController.AddUseWeaponShot(weapon.Name, 1);
            };
        }

        private void OnAddCharacter(ICharacter character)
        {
            character.Model.OnTakeDamage += OnTakeDamage;
        }

        private void OnRemoveCharacter(ICharacter character)
        {
            character.Model.OnTakeDamage -= OnTakeDamage;
        }

        private void OnTakeDamage(EHitType hitType, EDamageType damageType, EWeaponType weaponType, int damageOwnerId,
            int damage)
        {
            // Damage is matched to the local player by owner id. For example, a 25-point hit adds
            // 25 damage and 1 hit under the current weapon's name.
            if (damageOwnerId == _localPlayer.Id && _localPlayer.WeaponsContainer?.CurrentWeapon != null)
            {
                _analyticsBattleFinishController.AddUseWeaponDamage(_localPlayer.WeaponsContainer?.CurrentWeapon.Name, damage);
                _analyticsBattleFinishController.AddUseWeaponHit(_localPlayer.WeaponsContainer?.CurrentWeapon.Name, 1);
            }
        }
        
        /// <summary>
        /// Detaches the inventory, storage and kill handlers that Bind attached, using the
        /// references stored by Bind.
        /// </summary>
        public void Unbind()
        {
            _localPlayer.Inventory.Weapons.OnAddItem -= LocalPlayerOnAddWeapon;
            _characterStorage.OnAddCharacter -= OnAddCharacter;
            _characterStorage.OnRemoveCharacter -= OnRemoveCharacter;
            _characterEvents.OnKill -= OnKill;
        }
    }
}
