/*
 * Turns character join, exit and kill events into entries in the game events feed. BindEvents
 * subscribes three handlers and Dispose removes the same three. Calling BindEvents twice would
 * subscribe them twice and draw every entry twice. Each handler builds a GameEventInfo from an
 * event type and one or two nicknames, then passes it to the info controller's DrawEvent. For
 * kills, the event type is chosen by hit type first, then damage type, then weapon type.
 */
using System;
using System.Collections.Generic;
using ShooterEngine.GameCore.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterEvents.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using ShooterEngine.GameCore.Game.Common.GameEventsInfo.Data;
using ShooterEngine.GameCore.Game.Common.GameEventsInfo.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Enums;

namespace ShooterEngine.GameCore.Game.Common.GameEventsInfo.Controllers
{
    public class GameEventsBinder : IGameEventsBinder, IDisposable
    {
        private readonly ICharacterEvents _characterEvents;
        private readonly IGameEventsInfoController _gameEventsInfoController;

        public GameEventsBinder(
            ICharacterEvents characterEvents,
            IGameEventsInfoController gameEventsInfoController)
        {
            _characterEvents = characterEvents;
            _gameEventsInfoController = gameEventsInfoController;
        }

        public void BindEvents()
        {
            _characterEvents.OnCharacterJoin += JoinCharacter;
            _characterEvents.OnCharacterExit += ExitCharacter;
            _characterEvents.OnKill += KillCharacter;
        }

        private void JoinCharacter(ICharacter character)
        {
            _gameEventsInfoController.DrawEvent(new GameEventInfo(EGameEvent.PlayerJoin, character.Nickname, null));
        }

        private void ExitCharacter(ICharacter character)
        {
            // Only the local human player's own exit is hidden; exits of local bots and of all
            // remote characters still produce a PlayerLeave entry.
            if (character.IsLocal && !character.IsBot)
            {
                return;
            }
            
            _gameEventsInfoController.DrawEvent(new GameEventInfo(EGameEvent.PlayerLeave, character.Nickname, null));
        }

        private void KillCharacter(ICharacter killer, ICharacter killed, IEnumerable<ICharacter> assists, EHitType hitType, EWeaponType weaponType, EDamageType damageType)
        {
            // A kill with a null killer or a null killed character draws nothing, and assists are
            // never shown in the entry.
            if (killer != null && killed != null)
            {
                _gameEventsInfoController.DrawEvent(new GameEventInfo(GetGameEventType(hitType, damageType, weaponType), killer.Nickname, killed.Nickname));
            }
        }

        /// <summary>
        /// A headshot wins over everything else, so a headshot with Barrel damage gives
        /// PlayerKillHeadshot. Barrel and DeathArea damage come next, and weapon type is used only
        /// after that.
        /// </summary>
        private EGameEvent GetGameEventType(EHitType hitType, EDamageType damageType, EWeaponType weaponType)
        {
            if (hitType == EHitType.Headshot)
            {
                return EGameEvent.PlayerKillHeadshot;
            }

            switch (damageType)
            {
                case EDamageType.Barrel:
                    return EGameEvent.PlayerKillBarrel;
                case EDamageType.DeathArea:
                    return EGameEvent.PlayerKillDeathArea;
                default:
                    switch (weaponType)
                    {
                        case EWeaponType.Default:
                            return EGameEvent.PlayerKillDefault;
                        case EWeaponType.Melee:
                            return EGameEvent.PlayerKillMelee;
                        case EWeaponType.Pistol:
                            return EGameEvent.PlayerKillPistol;
                        case EWeaponType.Rifle:
                        // Rifle, SubmashineGun and MashineGun all map to the same PlayerKillRifle
                        // entry.
                        case EWeaponType.SubmashineGun:
                        case EWeaponType.MashineGun:
                            return EGameEvent.PlayerKillRifle;
                        case EWeaponType.Shotgun:
                            return EGameEvent.PlayerKillShotgun;
                        case EWeaponType.Sniper:
                            return EGameEvent.PlayerKillSniper;
                        default:
                            // An unlisted weapon type throws inside the OnKill handler, so a new
                            // EWeaponType value needs a case here.
                            throw new ArgumentOutOfRangeException(nameof(weaponType), weaponType, null);
                    }
            }
        }
        
        public void Dispose()
        {
            _characterEvents.OnCharacterJoin -= JoinCharacter;
            _characterEvents.OnCharacterExit -= ExitCharacter;
            _characterEvents.OnKill -= KillCharacter;
        }
    }
}
