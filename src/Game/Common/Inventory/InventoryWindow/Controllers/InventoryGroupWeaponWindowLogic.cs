/*
 * Keeps a weapon inventory group and its bound view in step through a binder keyed by logic-unit
 * enum values. BinderInitialize must run first, because Initialize raises the view's
 * InitializeView event and every later step sends through _binder. After Initialize, the group's
 * add and remove events redraw a single slot. Magazine changes on weapons added from then on
 * resend the equipped weapons for text updates. The view asks to remove a slot or swap two slots
 * through object payloads, and a successful removal raises OnThrowItem with the weapon.
 */
using ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.Datas;
using ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using Engine.LBV.Controllers;
using Engine.LBV.Interfaces;
using System;
using System.Collections.Generic;

namespace ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.Controllers
{
    public class InventoryGroupWeaponWindowLogic : IInventoryGroupWeaponWindowLogic
    {
        public event Action<IWeapon> OnThrowItem;
        
        private IInventoryWeaponGroup _weaponsGroup;

        private IBinder<EInventoryGroupWeaponWindowLogicUnit> _binder;
        
        public void BinderInitialize(IBinder<EInventoryGroupWeaponWindowLogicUnit> binder)
        {
            _binder = binder;
            // The view must send a boxed int slot index for removal and a KeyValuePair<int, int>
            // for a swap; the handlers cast directly, so any other payload type throws.
            _binder.AddListenerObject(EInventoryGroupWeaponWindowLogicUnit.RemoveWeaponFromView, RemoveWeaponFromView);
            _binder.AddListenerObject(EInventoryGroupWeaponWindowLogicUnit.Transpose, Transpose);
        }

        public void Initialize(IInventoryWeaponGroup weaponsGroup)
        {
            _weaponsGroup = weaponsGroup;
            
            _binder.InvokeEvent(EInventoryGroupWeaponWindowLogicUnit.InitializeView);

            // Weapons already in the group before this call get no magazine subscriptions, since
            // only OnAddItem attaches them; UpdateViews below only redraws the slots.
            _weaponsGroup.OnAddItem += OnAddItem;
            _weaponsGroup.OnRemoveItem += OnRemoveItem;

            UpdateViews();
        }

        private void OnAddItem(IWeapon weapon, int index)
        {
            // Both magazine events share one handler, which rebuilds the whole equipped list
            // rather than just this weapon's text.
            weapon.WeaponMagazine.OnChangeBullet += UpdateWeaponsText;
            weapon.WeaponMagazine.OnChangeAmmo += UpdateWeaponsText;
            
            SetElementView(index, weapon);
        }
        private void OnRemoveItem(IWeapon weapon, int index)
        {
            // Mirrors OnAddItem so a removed weapon stops triggering text refreshes, then clears
            // its slot by sending a null item.
            weapon.WeaponMagazine.OnChangeBullet -= UpdateWeaponsText;
            weapon.WeaponMagazine.OnChangeAmmo -= UpdateWeaponsText;
            
            SetElementView(index, null);
        }

        private void Transpose(object someObject)
        {
            var distance = (KeyValuePair<int, int>) someObject;

            // The view is redrawn only when the group accepts the swap; a rejected swap sends
            // nothing.
            if (_weaponsGroup.Transpose(distance.Key, distance.Value))
            {
                UpdateViews();
            }
        }
        
        private void SetElementView(int index, IWeapon weapon)
        {
            // Negative indices are skipped, so nothing reaches the view for them.
            if (index > -1)
            {
                var data = new InventoryGroupElementData<IWeapon>(index, weapon);
                _binder.InvokeEvent(EInventoryGroupWeaponWindowLogicUnit.SetWeapon, data);
            }
        }

        private void RemoveWeaponFromView(object someObject)
        {
            var index = (int) someObject;

            IWeapon weapon = _weaponsGroup.GetItem(index);
            
            // Remove returns an index, and only a non-negative one counts as removed, so
            // OnThrowItem fires only for a weapon actually taken out of the group.
            if (_weaponsGroup.Remove(weapon) > -1)
            {
                OnThrowItem?.Invoke(weapon);
            }
        }
        
        private void UpdateViews()
        {
            // Walks every slot up to MaxItemsCount and sends whatever GetItem returns, so empty
            // slots are refreshed too.
            for (var i = 0; i < _weaponsGroup.MaxItemsCount; i++)
            {
                var item = _weaponsGroup.GetItem(i);
                SetElementView(i, item);
            }
        }

        private void UpdateWeaponsText()
        {
            // Sized by MaxEquipItemsCount, not MaxItemsCount; with 2 equip slots, for example, the
            // view receives a two-element array in equip order.
            IWeapon[] weapons = new IWeapon[_weaponsGroup.MaxEquipItemsCount];

            for (var i = 0; i < weapons.Length; i++)
            {
                weapons[i] = _weaponsGroup.GetEquipByIndex(i);
            }

            _binder.InvokeEvent(EInventoryGroupWeaponWindowLogicUnit.UpdateWeaponsText, weapons);
        }

        public void ResetDragState()
        {
            _binder.InvokeEvent(EInventoryGroupWeaponWindowLogicUnit.ResetDragState);
        }

        public void Dispose()
        {
            _weaponsGroup.OnAddItem -= OnAddItem;
            _weaponsGroup.OnRemoveItem -= OnRemoveItem;

            // Clearing the event drops every outside subscriber at once.
            OnThrowItem = null;
        }
    }
}
