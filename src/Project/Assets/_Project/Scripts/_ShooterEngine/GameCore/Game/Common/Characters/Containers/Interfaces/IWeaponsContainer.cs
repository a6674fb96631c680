/*
 * Declares the weapons a character holds: an owner, a default weapon, a current weapon, a
 * HasWeapon flag and visibility control. It raises events for weapon changes, aim state and shots
 * fired by the current weapon.
 */
using System;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.Characters.Containers.Interfaces
{
    public interface IWeaponsContainer : IDisposable
    {
        
        event Action<string> OnChangeCurrentWeapon;
        event Action<bool> OnChangeAimState;
        event Action OnCurrentWeaponShot;
        
        ICharacter Owner { get; }
        IWeapon DefaultWeapon { get; }
        IWeapon CurrentWeapon { get; }
        bool HasWeapon { get; }
        void SetDefaultWeapon(IWeapon defaultWeapon);
        void SetCurrentWeapon(IWeapon weapon);
        void SetOwner(ICharacter owner);
        void SetWeaponsVisibleState(bool visible);
        
    }
}
