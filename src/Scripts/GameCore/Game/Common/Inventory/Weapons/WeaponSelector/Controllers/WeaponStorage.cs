/*
 * Holds a list of weapon instances and picks one by name or by list index. The chosen weapon is
 * made visible and set as current in the weapons container, and the others are hidden. Adding a
 * new weapon selects it at once and then raises OnWeaponAdded, and each selection raises
 * OnWeaponChange with the weapon's name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ShooterEngine.GameCore.Game.Common.Characters.Containers.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Behaviors.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Interfaces;

namespace GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Controllers
{
    public class WeaponStorage : IWeaponStorage
    {
        public event Action OnWeaponAdded;
        public event Action<string> OnWeaponChange;

        readonly IWeaponsContainer _weaponsContainer;
        readonly IList<IWeapon> _weapons;

        public WeaponStorage(IWeaponsContainer weaponsContainer)
        {
            _weaponsContainer = weaponsContainer;
            _weapons = new List<IWeapon>();
        }

        public int WeaponCount => _weapons.Count;

        public void AddWeapon(IWeapon weapon)
        {
            // A weapon already in the list is ignored. A new weapon becomes the selected one
            // before OnWeaponAdded fires.
            if (_weapons.Contains(weapon) == false)
            {
                _weapons.Add(weapon);
                SelectWeapon(weapon.WeaponData.WeaponName);

                OnWeaponAdded?.Invoke();
            }
        }

        public void SelectWeapon(string weaponKey)
        {
            // Every weapon whose name does not match is hidden. If no name matches, all weapons
            // are hidden and the container's current weapon is left as it was.
            foreach (IWeapon weapon in _weapons)
            {
                weapon.SetVisible(weapon.WeaponData.WeaponName.Equals(weaponKey) == true);

                if (weapon.WeaponData.WeaponName.Equals(weaponKey))
                {
                    _weaponsContainer.SetCurrentWeapon(weapon);
                    OnWeaponChange?.Invoke(weaponKey);
                }
            }
        }

        public void SelectWeapon(int weaponIndex)
        {
            // Indexes at or past the count return without hiding anything.
            if (weaponIndex >= _weapons.Count)
                return;

            for (int i = 0; i < _weapons.Count; i++)
            {
                _weapons[i].SetVisible(i == weaponIndex);

                if (i == weaponIndex)
                {
                    _weaponsContainer.SetCurrentWeapon(_weapons[i]);
                    OnWeaponChange?.Invoke(_weapons[i].WeaponData.WeaponName);
                }
            }
        }

        public bool WeaponsIsExist(string weaponKey)
        {
            return _weapons.Any(w => w.WeaponData.WeaponName == weaponKey);
        }

        public IEnumerable<IWeapon> GetWeapons()
        {
            // Returns the live list, so later adds and RemoveAll show through it.
            return _weapons;
        }

        public IWeapon GetWeapon(string weaponKey)
        {
            return _weapons.FirstOrDefault(w => w.WeaponData.WeaponName == weaponKey);
        }

        public void RemoveAll()
        {
            // Only drops the references: the weapons are not disposed and their visibility is not
            // changed.
            _weapons.Clear();
        }

        public void Dispose()
        {
            // Disposes every weapon held and then drops all event subscribers.
            foreach (IWeapon weapon in _weapons)
            {
                weapon.Dispose();
            }

            OnWeaponAdded = null;
            OnWeaponChange = null;
        }
    }
}
