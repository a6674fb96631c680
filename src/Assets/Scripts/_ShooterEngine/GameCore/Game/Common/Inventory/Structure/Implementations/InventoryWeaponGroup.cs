/*
 * Keeps a fixed array of weapon slots split into three back-to-back segments: equip slots first,
 * then slots for non-pistol weapons, then pistol slots. Adding a weapon fills the first free equip
 * slot and falls back to the segment for its type only when equip slots are full. The Check
 * methods ask that same question in advance and also reject a name that is already held. Removal
 * disposes the weapon, and add, remove and swap raise events with slot indexes. Counts are
 * rescanned from the array rather than stored, so they stay correct after any move.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.Inventory.Structure.Implementations
{
	public class InventoryWeaponGroup : IInventoryWeaponGroup, IDisposable
	{
		public event OnInvetoryItemDelegate<IWeapon> OnAddItem;
		public event OnInvetoryItemDelegate<IWeapon> OnRemoveItem;
		/// <summary>
		/// Raised after a swap or relocation with the two slot indexes that changed.
		/// </summary>
		public event Action<int, int> OnChangeOrder;

		public int ItemsCount => CounterItems(0, _weaponContainer.Length);
		public int EquipItemsCount => CounterItems(_equipStart, _equipLength);

		public int FreeCount => MaxItemsCount - ItemsCount;
		/// <summary>
		/// Counting from 0 matches _equipStart, because the equip segment always begins at slot 0.
		/// </summary>
		public int FreeEquipedCount => _equipLength - CounterItems(0, _equipLength);
		public int FreePistolsCount => _pistolLength - CounterItems(_pistolStart, _pistolLength);
		public int FreeLargeCount => _largeLength - CounterItems(_largeStart, _largeLength);

		public int MaxItemsCount { get; }

		public int MaxEquipItemsCount { get; }

		private readonly int _equipLength;
		private readonly int _largeLength;
		private readonly int _pistolLength;

		private readonly int _equipStart;
		private readonly int _largeStart;
		private readonly int _pistolStart;

		/// <summary>
		/// A null entry means an empty slot; the length equals MaxItemsCount and all segment bounds
		/// index into it.
		/// </summary>
		private IWeapon[] _weaponContainer;

		/// <summary>
		/// For (2, 3, 2) the array has 7 slots: equip 0–1, large 2–4, pistol 5–6.
		/// </summary>
		public InventoryWeaponGroup(int maxEquipCount, int maxLargeCount, int maxPistolCount)
		{
			MaxItemsCount = maxEquipCount + maxLargeCount + maxPistolCount;
			MaxEquipItemsCount = maxEquipCount;

			_equipLength = maxEquipCount;
			_largeLength = maxLargeCount;
			_pistolLength = maxPistolCount;

			_equipStart = 0;
			_largeStart = _equipLength;
			_pistolStart = _largeStart + _largeLength;

			_weaponContainer = new IWeapon[MaxItemsCount];
		}

		public bool CheckAvailablePush(IWeapon weapon)
		{
			return CheckAvailablePush(weapon.WeaponData.WeaponType, weapon.Name);
		}

		/// <summary>
		/// True only when a slot can take this type, equip slots first and then its own segment,
		/// and no held weapon has the same name.
		/// </summary>
		public bool CheckAvailablePush(EWeaponType weaponType, string weaponName)
		{
			return GetAvailableIndex(weaponType) > -1 && GetWeaponByName(weaponName) == null;
		}

		public bool CheckEquipAvailable(string weaponName)
		{
			return GetAvailableIndexSegment(_equipStart, _equipLength) > -1 && GetWeaponByName(weaponName) == null;
		}

		/// <summary>
		/// Scans every slot regardless of type, so it can be true even when the equip slots and the
		/// weapon's own segment are full.
		/// </summary>
		public bool CheckAvailable(string weaponName)
		{
			return GetAvailableIndexSegment(0, MaxItemsCount) > -1 && GetWeaponByName(weaponName) == null;
		}

		public bool IsIndexEquip(int index)
		{
			return IsIndexInRange(index, _equipStart, _equipLength);
		}

		private bool IsIndexInRange(int index, int start, int length)
		{
			return index >= start && index < start + length;
		}

		/// <summary>
		/// Returns the slot used, or -1 for null or no room; duplicate names are not rejected here,
		/// unlike in CheckAvailablePush.
		/// </summary>
		public int Push(IWeapon weapon)
		{
			if (weapon != null)
			{
				int index = GetAvailableIndex(weapon.WeaponData.WeaponType);

				if (index > -1)
				{
					_weaponContainer[index] = weapon;
					OnAddItem?.Invoke(weapon, index);

					return index;
				}
			}

			return -1;
		}

		/// <summary>
		/// Finds the weapon by reference, disposes it, clears the slot, then raises OnRemoveItem;
		/// returns -1 if the weapon is not held.
		/// </summary>
		public int Remove(IWeapon weapon)
		{
			if (weapon != null)
			{
				int index = GetIndexByItem(weapon);

				if (index > -1)
				{
					weapon.Dispose();
					_weaponContainer[index] = null;
					OnRemoveItem?.Invoke(weapon, index);

					return index;
				}
			}

			return -1;
		}

		/// <summary>
		/// Null slots pass through Remove and return -1; the fresh array afterwards leaves every
		/// slot empty.
		/// </summary>
		public void RemoveAll()
		{
			foreach (IWeapon weapon in _weaponContainer)
			{
				Remove(weapon);
			}

			_weaponContainer = new IWeapon[MaxItemsCount];
		}

		public IEnumerable<IWeapon> GetContainsItems()
		{
			return _weaponContainer.Where(x => x != null);
		}

		public IWeapon GetItem(int index)
		{
			return _weaponContainer[index];
		}

		public IEnumerable<IWeapon> GetEquipedItems()
		{
			return GetRangeWhere(_equipStart, _equipLength, x => x != null);
		}

		/// <summary>
		/// The index counts from the start of the equip segment; values at or above the equip
		/// length throw.
		/// </summary>
		public IWeapon GetEquipByIndex(int index)
		{
			if (index >= _equipLength)
			{
				throw new IndexOutOfRangeException("The index exceeds the tolerance.");
			}

			return _weaponContainer[_equipStart + index];
		}

		/// <summary>
		/// Large weapons come before pistols in the result.
		/// </summary>
		public IEnumerable<IWeapon> GetNotEquipedItems()
		{
			var result = new List<IWeapon>(_largeLength + _pistolLength);
			result.AddRange(GetRangeWhere(_largeStart, _largeLength, x => x != null));
			result.AddRange(GetRangeWhere(_pistolStart, _pistolLength, x => x != null));

			return result;
		}

		/// <summary>
		/// indexes[i] is the slot of the i-th returned weapon; the list is built first so both come
		/// from one pass.
		/// </summary>
		public IEnumerable<IWeapon> GetNotEquipedItems(EWeaponType weaponType, out int[] indexes)
		{
			IEnumerable<IWeapon> result = GetNotEquipedItems().Where(x => x.WeaponData.WeaponType == weaponType).ToList();
			var intArray = new List<int>();

			foreach (IWeapon weapon in result)
			{
				intArray.Add(GetIndexByItem(weapon));
			}

			indexes = intArray.ToArray();

			return result;
		}

		/// <summary>
		/// Moves a held weapon into the first free equip slot without raising events; returns that
		/// slot, or -1 when equip slots are full.
		/// </summary>
		public int Equip(IWeapon weapon)
		{
			int indexEquip = GetAvailableIndexSegment(_equipStart, _equipLength);

			if (indexEquip > -1)
			{
				int indexWeapon = GetIndexByItem(weapon);

				_weaponContainer[indexWeapon] = null;
				_weaponContainer[indexEquip] = weapon;
			}

			return indexEquip;
		}

		public bool Transpose(IWeapon weaponFirst, IWeapon weaponSecond)
		{
			int indexFirst = GetIndexByItem(weaponFirst);
			int indexSecond = GetIndexByItem(weaponSecond);

			return Transpose(indexFirst, indexSecond);
		}

		/// <summary>
		/// Both indexes must lie within 0..MaxItemsCount-1; either slot may be empty.
		/// </summary>
		public bool Transpose(int indexFirst, int indexSecond)
		{
			if (indexFirst > -1 && indexSecond > -1 && indexFirst < MaxItemsCount && indexSecond < MaxItemsCount)
			{
				// Each side checks whether the other slot's weapon may sit here.
				bool allowCurrent = CheckPlaceByTypeWeapon(indexFirst, _weaponContainer[indexSecond]);
				bool allowFront = CheckPlaceByTypeWeapon(indexSecond, _weaponContainer[indexFirst]);

				if (allowCurrent && allowFront)
				{
					IWeapon tmp = _weaponContainer[indexFirst];
					_weaponContainer[indexFirst] = _weaponContainer[indexSecond];
					_weaponContainer[indexSecond] = tmp;

					OnChangeOrder?.Invoke(indexFirst, indexSecond);

					return true;
				}

				// Here the weapon at indexSecond may not move to indexFirst. Example with (2,3,2):
				// rifle in slot 0, pistol in slot 5, Transpose(5,0) gives a rifle-in-5 check of
				// false. The rifle goes to the slot Push would pick, say 2, the pistol to 0, and
				// slot 5 is emptied.
				if (allowFront)
				{
					IWeapon front = _weaponContainer[indexSecond];
					int index = GetAvailableIndex(front.WeaponData.WeaponType);

					if (index > -1)
					{
						_weaponContainer[index] = front;
						_weaponContainer[indexSecond] = _weaponContainer[indexFirst];
						_weaponContainer[indexFirst] = null;

						// Reports the relocated weapon's new slot and indexSecond, not indexFirst.
						OnChangeOrder?.Invoke(index, indexSecond);

						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Empty values and equip slots accept anything; pistols fit only pistol slots and every
		/// other type fits only large slots.
		/// </summary>
		private bool CheckPlaceByTypeWeapon(int indexPlace, IWeapon weapon)
		{
			if (weapon == null)
			{
				return true;
			}

			if (IsIndexEquip(indexPlace))
			{
				return true;
			}

			if (weapon.WeaponData.WeaponType == EWeaponType.Pistol)
			{
				return IsIndexInRange(indexPlace, _pistolStart, _pistolLength);
			}
			else
			{
				return IsIndexInRange(indexPlace, _largeStart, _largeLength);
			}
		}

		public int GetIndexByItem(IWeapon weapon)
		{
			if (weapon == null)
			{
				return -1;
			}

			return Array.IndexOf(_weaponContainer, weapon);
		}

		public IWeapon GetWeaponByName(string name)
		{
			// First match in slot order, so equip slots are found before stored ones.
			return Array.Find(_weaponContainer, item => item != null && item.Name == name);
		}

		public IWeapon GetWeaponByType(EWeaponType weaponType)
		{
			return Array.Find(_weaponContainer, item => item != null && item.WeaponData.WeaponType == weaponType);
		}

		/// <summary>
		/// With (2,3,2), a pistol goes to slot 0 or 1 if either is free, otherwise to the first
		/// free slot in 5–6; any non-pistol type uses 2–4.
		/// </summary>
		private int GetAvailableIndex(EWeaponType weaponType)
		{
			int equipIndex = GetAvailableIndexSegment(_equipStart, _equipLength);

			if (equipIndex > -1)
			{
				return equipIndex;
			}

			switch (weaponType)
			{
				case EWeaponType.Pistol: return GetAvailableIndexSegment(_pistolStart, _pistolLength);
				default: return GetAvailableIndexSegment(_largeStart, _largeLength);
			}
		}

		/// <summary>
		/// Lowest empty index in [start, start+length), or -1.
		/// </summary>
		private int GetAvailableIndexSegment(int start, int length)
		{
			int end = start + length;

			for (int i = start; i < end; i++)
			{
				if (_weaponContainer[i] == null)
				{
					return i;
				}
			}

			return -1;
		}

		private IEnumerable<IWeapon> GetRangeWhere(int start, int length, Func<IWeapon, bool> predicate)
		{
			var result = new List<IWeapon>(length);
			int end = start + length;

			for (int i = start; i < end; i++)
			{
				if (predicate(_weaponContainer[i]))
				{
					result.Add(_weaponContainer[i]);
				}
			}

			return result;
		}

		/// <summary>
		/// Each count property calls this, so every read rescans its segment.
		/// </summary>
		private int CounterItems(int start, int length)
		{
			int result = 0;
			int end = start + length;

			for (int i = start; i < end; i++)
			{
				if (_weaponContainer[i] != null)
				{
					result++;
				}
			}

			return result;
		}

		/// <summary>
		/// Drops the add/remove subscribers and the slot array without disposing the held weapons.
		/// </summary>
		public void Dispose()
		{
			OnAddItem = null;
			OnRemoveItem = null;
			_weaponContainer = null;
		}
	}
}
