/*
 * Declares game-wide character events for joining, leaving and kills, set up through Initialize
 * and released through Dispose.
 */
using System;
using System.Collections.Generic;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Enums;

namespace ShooterEngine.GameCore.Game.Common.Characters.CharacterEvents.Interfaces
{
    public delegate void CharacterEventDelegate(ICharacter character);
    /// <summary>
    /// A kill report names the killer, the killed character and the assisting characters as
    /// ICharacter values, plus the hit, weapon and damage types.
    /// </summary>
    public delegate void CharacterKillDelegate(ICharacter killer, ICharacter killed,
        IEnumerable<ICharacter> assists, 
        EHitType hitType, 
        EWeaponType weaponType, 
        EDamageType damageType);

    public interface ICharacterEvents:IDisposable
    {
        event CharacterEventDelegate OnCharacterJoin;
        event CharacterEventDelegate OnCharacterExit;
        event CharacterKillDelegate OnKill;

        void Initialize();
    }
}
