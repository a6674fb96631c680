/*
 * Counts the local player's kills and deaths into SharedData and saves it after each change. Build
 * stores the local player and subscribes to the kill event. Every kill reported there is checked
 * against that player, and Dispose unsubscribes.
 */
using System;
using System.Collections.Generic;
using ShooterEngine.GameCore.Game.Common.EntitiesBuilders.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterEvents.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Enums;
using ShooterEngine.GameCore.Shared;

namespace ShooterEngine.GameCore.Game.Common.EntitiesBuilders.Builders
{
    public class PlayerKillsAndDeathsSaver : IPlayerKillsAndDeathsSaver, IDisposable
    {
        private readonly SharedData _sharedData;
        private readonly ICharacterEvents _characterEvents;
        
        private IPlayer _localPlayer;

        public PlayerKillsAndDeathsSaver(SharedData sharedData, ICharacterEvents characterEvents)
        {
            _sharedData = sharedData;
            _characterEvents = characterEvents;
        }
        
        public void Build(IPlayer localPlayer)
        {
            _localPlayer = localPlayer;
            _characterEvents.OnKill += OnCharacterKill;
        }
        
        /// <summary>
        /// Comparisons are by reference against the stored player. A kill of someone else by the
        /// local player adds a kill. Any event where the local player is the victim, including
        /// killing themselves, adds a death instead, so a self-kill is never counted as a kill.
        /// Events that do not involve the local player change nothing, and assists are ignored.
        /// </summary>
        private void OnCharacterKill(ICharacter killer, ICharacter killed, IEnumerable<ICharacter> assists, 
            EHitType hitType, EWeaponType weaponType, EDamageType damageType)
        {
            if (killer == _localPlayer && killed != _localPlayer)
            {
                _sharedData.Kills++;
                // Save follows every single increment, so each event is persisted on its own.
                _sharedData.Save();
            }
            else if (killed == _localPlayer)
            {
                _sharedData.Deaths++;
                _sharedData.Save();
            }
        }
        
        public void Dispose()
        {
            _characterEvents.OnKill -= OnCharacterKill;
        }
    }
}
