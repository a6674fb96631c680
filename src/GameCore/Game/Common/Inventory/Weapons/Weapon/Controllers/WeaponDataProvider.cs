/*
 * Loads weapon definitions from a JSON text asset into a dictionary keyed by weapon key, then
 * serves lookups by key, by Id, all enabled entries, or a random key. LoadData must run first, and
 * the other getters throw when nothing is loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using LitJson;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Data;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.Inventory.Weapons.Weapon.Controllers
{
    public class WeaponDataProvider : IWeaponDataProvider
    {
        private readonly IUnityResourceProvider _resourceProvider;
        private IDictionary<string, WeaponData> _weaponDatas;

        public WeaponDataProvider(IUnityResourceProvider resourceProvider)
        {
            _resourceProvider = resourceProvider;
        }
        
        public void LoadData(string weaponJsonPath)
        {
            // A missing asset and empty text both throw, so _weaponDatas stays as it was before.
            var jsonFile = _resourceProvider.LoadAsset<TextAsset>(weaponJsonPath);
            if (jsonFile == null)
            {
                throw new Exception($"Error. Json: {weaponJsonPath} - not found in resources.");
            }

            if (string.IsNullOrEmpty(jsonFile.text))
            {
                throw new Exception("Error. Json file is empty.");
            }

            // LitJson maps each top-level JSON property name to a key; calling again replaces the
            // whole dictionary.
            _weaponDatas = JsonMapper.ToObject<Dictionary<string, WeaponData>>(jsonFile.text);
        }

        public WeaponData GetWeaponData(string weaponKey)
        {
            if (_weaponDatas == null)
            {
                throw new Exception("Error. Data not loaded.");
            }

            if (!_weaponDatas.ContainsKey(weaponKey))
            {
                throw new Exception($"Error. Not found data for weaponKey: {weaponKey}");
            }

            return _weaponDatas[weaponKey];
        }

        public WeaponData GetWeaponDataById(int id)
        {
            if (_weaponDatas == null)
            {
                throw new Exception("Error. Data not loaded.");
            }

            // Linear scan over the values; if Ids repeat, the first match in enumeration order
            // wins, and disabled entries are returned too.
            var data = _weaponDatas.Values.FirstOrDefault((w) => w.Id == id);

            if (data == null)
            {
                throw new Exception($"Error. Not found data for weapon id: {id}");
            }

            return data;
        }

        public IEnumerable<WeaponData> GetAllWeaponDatas()
        {
            if (_weaponDatas == null)
            {
                throw new Exception("Error. Data not loaded.");
            }

            // Lazy query over the live values, so a later LoadData is seen by enumerations that
            // start afterwards; disabled entries are dropped.
            return _weaponDatas.Values.Where((w) => w.Enable);
        }

        public string GetRandomWeaponKey()
        {
            // Shuffles by sorting on a fresh random value per entry, then takes the first enabled,
            // non-Default weapon. If none qualifies, FirstOrDefault yields a default pair and the
            // key is null.
            return _weaponDatas.OrderBy(w => UnityEngine.Random.value).FirstOrDefault(w => w.Value.Enable && w.Value.WeaponType != EWeaponType.Default).Key;
        }
    }
}
