/*
 * Declares a WeaponData source loaded from a JSON path. Entries are looked up by string key or int
 * id, listed whole, or picked by random key.
 */
using System.Collections.Generic;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Data;

namespace ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces
{
    public interface IWeaponDataProvider
    {
        void LoadData(string weaponJsonPath);

        WeaponData GetWeaponData(string weaponKey);
        WeaponData GetWeaponDataById(int id);
        IEnumerable<WeaponData> GetAllWeaponDatas();

        string GetRandomWeaponKey();
    }
}
