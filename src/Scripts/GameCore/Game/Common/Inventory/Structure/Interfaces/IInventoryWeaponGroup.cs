/*
 * Declares a disposable inventory group that holds weapons, of which some are equipped, with
 * maximum totals and separate free counts for pistols and large weapons. CheckAvailablePush,
 * CheckEquipAvailable and CheckAvailable let callers test a weapon before calling Push or Equip.
 * Additions, removals and order changes are reported through events. Weapons can be looked up by
 * index, equip index, name or type, and Transpose swaps two weapons by reference or by index.
 */
using System;
using System.Collections.Generic;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces
{
    public interface IInventoryWeaponGroup : IDisposable
    {
        event OnInvetoryItemDelegate<IWeapon> OnAddItem;
        event OnInvetoryItemDelegate<IWeapon> OnRemoveItem;

        event Action<int, int> OnChangeOrder;

        int ItemsCount { get; }
        int EquipItemsCount { get; }
        int FreeCount { get; }
        int FreeEquipedCount { get; }
        int FreePistolsCount { get; }
        int FreeLargeCount { get; }


        int MaxItemsCount { get; }
        int MaxEquipItemsCount { get; }

        bool CheckAvailablePush(IWeapon weapon);

        bool CheckAvailablePush(EWeaponType weaponType, string weaponName);

        bool CheckEquipAvailable(string weaponName);

        bool CheckAvailable(string weaponName);

        bool IsIndexEquip(int index);

        int Push(IWeapon weapon);

        int Remove(IWeapon weapon);

        void RemoveAll();

        IEnumerable<IWeapon> GetContainsItems();

        IEnumerable<IWeapon> GetEquipedItems();

        IEnumerable<IWeapon> GetNotEquipedItems();

        /// <summary>
        /// Besides the matching unequipped weapons, it hands back an index array through the out
        /// parameter.
        /// </summary>
        IEnumerable<IWeapon> GetNotEquipedItems(EWeaponType weaponType, out int[] indexes);

        int Equip(IWeapon weapon);

        int GetIndexByItem(IWeapon weapon);

        IWeapon GetItem(int index);

        IWeapon GetEquipByIndex(int index);

        IWeapon GetWeaponByName(string name);

        IWeapon GetWeaponByType(EWeaponType weaponType);

        bool Transpose(IWeapon first, IWeapon second);

        bool Transpose(int firstIndex, int secondIndex);
    }
}
