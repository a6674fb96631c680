/*
 * Keeps the player's weapon selection UI in step with the weapons equipped in the inventory and
 * with the weapon the player holds, and talks to the view only through binder events.
 * BinderInitialize must run before Initialize, because Initialize subscribes to the inventory
 * group and the weapons container and then raises InitializeView on the binder. The inventory's
 * add, remove and reorder callbacks keep a private list of equipped weapons and hook each weapon's
 * magazine events. Any change to ammo or bullets then pushes fresh count strings to the view, and
 * fill fractions too when the view type is Alternative. Weapons are selected from the view, by
 * index or by name, and selection falls back to the default weapon when nothing is equipped.
 */
using System.Collections.Generic;
using System.Linq;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Containers.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Behaviors.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Interfaces;

namespace GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Controllers
{
    public class WeaponSelector : IWeaponSelector
    {
        /// <summary>
        /// Handles presses of the view's default-weapon button; this class only forwards the press
        /// to it.
        /// </summary>
        readonly IWeaponDefaultSelector _weaponDefaultSelector;

        IPlayer _player;
        /// <summary>
        /// Equipped weapons in inventory order as of the last sync. Each entry has its magazine
        /// events hooked by WeaponAddInternal, so weapons must enter and leave the list together
        /// with that method and WeaponRemoveInternal.
        /// </summary>
        List<IWeapon> _equipedWeapons;
        EWeaponTypeView _weaponTypeView;
        IInventoryWeaponGroup _weaponGroup;
        IBinder<EWeaponSelectorLogicUnit> _binder;

        public WeaponSelector(IWeaponDefaultSelector weaponDefaultSelector)
        {
            _weaponDefaultSelector = weaponDefaultSelector;
            _equipedWeapons = new List<IWeapon>();
        }

        /// <summary>
        /// Hooks the two inputs from the view, a tapped weapon and the default-weapon button.
        /// </summary>
        public void BinderInitialize(IBinder<EWeaponSelectorLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EWeaponSelectorLogicUnit.SelectWeaponFromView, SelectWeaponFromView);
            _binder.AddListenerObject(EWeaponSelectorLogicUnit.DefaultWeaponButtonPress, DefaultWeaponButtonPress);
        }

        public void Initialize(IPlayer player, EWeaponTypeView weaponTypeView)
        {
            _player = player;
            // The container passes a weapon key here, and UpdateWeaponDefaultState compares it
            // with the default weapon's name to set the default button's selected state.
            _player.WeaponsContainer.OnChangeCurrentWeapon += UpdateWeaponDefaultState;
            _weaponTypeView = weaponTypeView;

            _weaponGroup = player.Inventory.Weapons;
            _weaponGroup.OnAddItem += OnAddedWeapon;
            _weaponGroup.OnRemoveItem += OnRemoveWeapon;
            _weaponGroup.OnChangeOrder += OnChangeOrderWeapon;

            _binder.InvokeEvent(EWeaponSelectorLogicUnit.InitializeView);
        }

        void OnChangeBulletCurrentMagazine()
        {
            UpdateWeaponCurrent();
            UpdateWeaponsFullnessValues();
        }

        void OnAddedWeapon(IWeapon weapon, int index)
        {
            // Only equipped slots are shown, so items added at other inventory indexes are
            // ignored.
            if (_weaponGroup.IsIndexEquip(index) == false)
                return;

            _equipedWeapons.Add(weapon);

            // A newly equipped weapon is selected automatically only when the player holds nothing
            // or holds the default weapon, so a weapon the player chose stays in hand.
            if (_player.WeaponsContainer.CurrentWeapon == null ||
                _player.WeaponsContainer.CurrentWeapon == _player.WeaponsContainer.DefaultWeapon)
            {
                SelectWeapon(weapon);
            }

            WeaponAddInternal(weapon);
            UpdateWeaponsBulletStrings();
            UpdateWeaponsFullnessValues();
        }

        void OnRemoveWeapon(IWeapon weapon, int index)
        {
            if (_weaponGroup.IsIndexEquip(index) == false)
                return;

            _equipedWeapons.Remove(weapon);

            WeaponRemoveInternal(weapon);

            // If the removed weapon was the one held, selection moves to the first equipped
            // weapon, or to the default weapon when none remain.
            if (_player.WeaponsContainer.CurrentWeapon == weapon)
            {
                SelectCurrentWeapon();
            }

            UpdateWeaponsBulletStrings();
            UpdateWeaponsFullnessValues();
        }

        void OnChangeOrderWeapon(int indexA, int indexB)
        {
            // A swap that touches at least one equipped slot changes what is shown. The whole list
            // is rebuilt: every old weapon is unhooked, the equipped items are reloaded in their
            // new order, and each is hooked again.
            if (_weaponGroup.IsIndexEquip(indexA) == false && _weaponGroup.IsIndexEquip(indexB) == false)
                return;

            foreach (IWeapon weapon in _equipedWeapons)
            {
                WeaponRemoveInternal(weapon);
            }

            _equipedWeapons = new List<IWeapon>(_weaponGroup.GetEquipedItems());

            foreach (IWeapon weapon in _equipedWeapons)
            {
                WeaponAddInternal(weapon);
            }

            // If the held weapon was swapped out of the equipped slots, its index is no longer an
            // equipped one and selection falls back.
            int currentWeaponIndex = _weaponGroup.GetIndexByItem(_player.WeaponsContainer.CurrentWeapon);

            if (_weaponGroup.IsIndexEquip(currentWeaponIndex) == false)
            {
                SelectCurrentWeapon();
            }

            UpdateView();
        }

        void WeaponAddInternal(IWeapon weapon)
        {
            // Both magazine events go to the same refresh, so firing or reloading updates every
            // count on display.
            weapon.WeaponMagazine.OnChangeAmmo += OnChangeBullet;
            weapon.WeaponMagazine.OnChangeBullet += OnChangeBullet;

            _binder.InvokeEvent(EWeaponSelectorLogicUnit.AddWeapon, weapon);
        }

        void WeaponRemoveInternal(IWeapon weapon)
        {
            weapon.WeaponMagazine.OnChangeAmmo -= OnChangeBullet;
            weapon.WeaponMagazine.OnChangeBullet -= OnChangeBullet;

            _binder.InvokeEvent(EWeaponSelectorLogicUnit.RemoveWeapon, weapon);
        }

        void OnChangeBullet()
        {
            UpdateWeaponCurrent();
            UpdateWeaponsBulletStrings();
            UpdateWeaponsFullnessValues();
        }

        void SelectCurrentWeapon()
        {
            // With nothing equipped, the default weapon is set directly, and its count shows as
            // 0/0.
            if (_weaponGroup.EquipItemsCount == 0)
            {
                _player.WeaponsContainer.SetCurrentWeapon(_player.WeaponsContainer.DefaultWeapon);

                UpdateWeaponCurrent();
                UpdateWeaponsFullnessValues();
            }
            else
            {
                IEnumerable<IWeapon> equiped = _weaponGroup.GetEquipedItems();
                
                SelectWeapon(equiped.FirstOrDefault());
            }
        }

        #region SelectWeapon

        /// <summary>
        /// Indexes at or past the list count are ignored; index 0 is the first equipped weapon.
        /// </summary>
        public void SelectWeapon(int index)
        {
            if (index < _equipedWeapons.Count)
            {
                IWeapon weapon = _equipedWeapons[index];

                SelectWeapon(weapon);
            }
        }

        public void SelectWeapon(string weaponName)
        {
            // A name that matches no equipped weapon gives null, which the IWeapon overload
            // ignores.
            IWeapon weapon = _equipedWeapons?.FirstOrDefault(w => w.Name == weaponName);

            SelectWeapon(weapon);
        }

        public void SelectWeapon(IWeapon weapon)
        {
            if (weapon == null) 
                return;
            
            _player.WeaponsContainer.SetCurrentWeapon(weapon);
            _binder.InvokeEvent(EWeaponSelectorLogicUnit.SelectWeapon, weapon);

            UpdateWeaponCurrent();
            UpdateWeaponsFullnessValues();
        }

        void SelectWeaponFromView(object someObject)
        {
            IWeapon weapon = (IWeapon) someObject;

            // Tapping the weapon already held reloads its magazine instead of selecting it again.
            if (_player.WeaponsContainer.CurrentWeapon != weapon)
            {
                SelectWeapon(weapon.Name);
            }
            else
            {
                weapon?.WeaponMagazine.Reload();
            }
        }

        void DefaultWeaponButtonPress(object someObject)
        {
            _weaponDefaultSelector.Select();
        }

        #endregion

        #region UpdateView

        public void UpdateView()
        {
            _binder.InvokeEvent(EWeaponSelectorLogicUnit.SelectWeapon, _player.WeaponsContainer.CurrentWeapon);
            UpdateWeaponDefaultState(_player.WeaponsContainer.CurrentWeapon?.Name);
            UpdateWeaponsFullnessValues();
            UpdateWeaponsBulletStrings();
        }

        /// <summary>
        /// True when the key matches the default weapon's name.
        /// </summary>
        void UpdateWeaponDefaultState(string weaponKey)
        {
            bool value = weaponKey == _player.WeaponsContainer.DefaultWeapon.Name;

            _binder.InvokeEvent(EWeaponSelectorLogicUnit.SetDefaultWeaponSelectState, value);
        }

        void UpdateWeaponCurrent()
        {
            IWeaponsContainer weaponsContainer = _player.WeaponsContainer;
            // When there is no weapon, or the held weapon is the default one, the count shows 0/0.
            string value = "0/0";

            if (weaponsContainer.CurrentWeapon != null &&
                weaponsContainer.CurrentWeapon != weaponsContainer.DefaultWeapon)
            {
                value = GetWeaponString(weaponsContainer.CurrentWeapon.WeaponMagazine);
            }

            _binder.InvokeEvent(EWeaponSelectorLogicUnit.SetCurrentWeaponBulletCount, value);
        }

        void UpdateWeaponsBulletStrings()
        {
            Dictionary<IWeapon, string> weaponByBulletString = new Dictionary<IWeapon, string>();
            foreach (IWeapon weapon in _equipedWeapons)
            {
                // Weapons are the keys, so Dictionary.Add throws if the list holds the same weapon
                // twice.
                weaponByBulletString.Add(weapon, weapon == null ? string.Empty : GetWeaponString(weapon.WeaponMagazine));
            }

            _binder.InvokeEvent(EWeaponSelectorLogicUnit.SetWeaponBulletStrings, weaponByBulletString);
        }

        void UpdateWeaponsFullnessValues()
        {
            // Fill fractions are only computed and sent when the view type is Alternative.
            if (_weaponTypeView == EWeaponTypeView.Alternative)
            {
                Dictionary<IWeapon, float> weaponMagazineFullness = new Dictionary<IWeapon, float>();
                foreach (IWeapon weapon in _equipedWeapons)
                {
                    weaponMagazineFullness.Add(weapon, GetWeaponMagazineFullness(weapon));
                }

                _binder.InvokeEvent(EWeaponSelectorLogicUnit.SetWeaponsMagazineFullnessValues, weaponMagazineFullness);
            }
        }

        #endregion

        #region Support Methods

        float GetWeaponMagazineFullness(IWeapon weapon)
        {
            if (weapon == null || weapon.WeaponMagazine == null)
                return 0f;

            // Bullets loaded divided by magazine capacity: 15 of 30 gives 0.5.
            return (float) weapon.WeaponMagazine.BulletCount / (float) weapon.WeaponMagazine.BulletCountInMagazine;
        }

        string GetWeaponString(IWeaponMagazine weaponMagazine)
        {
            if (weaponMagazine == null)
                return "0/0";

            // Reserve totals above 9999 show as ∞. With 30 loaded and 12000 in total the string is
            // 30/∞; with 120 in total it is 30/120.
            string ammo = weaponMagazine.TotalBulletCount > 9999 ? "∞" : weaponMagazine.TotalBulletCount.ToString();

            return $"{weaponMagazine.BulletCount}/{ammo}";
        }

        #endregion

        /// <summary>
        /// Removes the subscriptions made in Initialize.
        /// </summary>
        public void Dispose()
        {
            _weaponGroup.OnAddItem -= OnAddedWeapon;
            _weaponGroup.OnRemoveItem -= OnRemoveWeapon;
            _weaponGroup.OnChangeOrder -= OnChangeOrderWeapon;
            if (_player != null)
            {
                _player.WeaponsContainer.OnChangeCurrentWeapon -= UpdateWeaponDefaultState;
            }
        }
    }
}
