/*
 * Declares a disposable weapon collection. Weapons are added, checked and fetched by key, listed,
 * counted, cleared, and selected by key or index. OnWeaponAdded and OnWeaponChange report changes,
 * the latter with a string.
 */
using System;
using System.Collections.Generic;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Interfaces
{
    public interface IWeaponStorage : IDisposable
    {
        void AddWeapon(IWeapon weapon);

        void SelectWeapon(string weaponKey);

        void SelectWeapon(int weaponIndex);

        int WeaponCount { get; }

        bool WeaponsIsExist(string weaponKey);

        IEnumerable<IWeapon> GetWeapons();

        IWeapon GetWeapon(string weaponKey);

        void RemoveAll();

        event Action OnWeaponAdded;

        event Action<string> OnWeaponChange;
    }
}
