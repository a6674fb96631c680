/*
 * Shows weapons in a fixed set of slots with name, icon and a loaded/total ammo label. The player
 * can drag a weapon to the throw-out area to discard it or onto another slot to exchange
 * positions. The logic side drives it through a weapon-specific binder. InitializeView creates the
 * drag helper and clears the slots, SetWeapon fills one slot, and UpdateWeaponsText refreshes
 * every ammo label from an array of weapons. Drops are reported back as RemoveWeaponFromView or
 * Transpose after hit tests made with the IUiUtility from SetDependencies.
 */
using System;
using System.Collections.Generic;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.Controllers;
using ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.Datas;
using ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Behaviors.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using ShooterEngine.General.UiUtility;
using UnityEngine;
using UnityEngine.EventSystems;

namespace ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.Views
{
    public class InventoryGroupWeaponWindowView : MonoBehaviour, IView<EInventoryGroupWeaponWindowLogicUnit>, IBeginDragHandler, IDragHandler, IEndDragHandler
    { 
        [SerializeField] private RectTransform _throwOutItemAreaRectTransform;
        [SerializeField] private InventoryGroupElementView[] _elements;
        /// <summary>
        /// Only exists after the InitializeView event, which must come before any drag callback.
        /// </summary>
        private DragEntityInventory _dragEntity;

        private IUiUtility _uiUtility;
        private IBinder<EInventoryGroupWeaponWindowLogicUnit> _binder;

        public void BinderInitialize(IBinder<EInventoryGroupWeaponWindowLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EInventoryGroupWeaponWindowLogicUnit.InitializeView, InitializeView);
            _binder.AddListenerObject(EInventoryGroupWeaponWindowLogicUnit.SetWeapon, SetWeapon);
            _binder.AddListenerObject(EInventoryGroupWeaponWindowLogicUnit.UpdateWeaponsText, UpdateWeaponsText);
            _binder.AddListenerObject(EInventoryGroupWeaponWindowLogicUnit.ResetDragState, ResetDragState);
        }

        public void SetDependencies(IUiUtility uiUtility)
        {
            _uiUtility = uiUtility;
        }
    
        private void InitializeView(object someObject)
        {
            _dragEntity = new DragEntityInventory();
            foreach (var element in _elements)
            {
                element.SetEmptyState(true);
            }
        }
        
        /// <summary>
        /// Index chooses the slot and a null Item clears it. Otherwise the ammo label, icon and
        /// name are set before the slot is marked filled.
        /// </summary>
        private void SetWeapon(object someObject)
        {
            InventoryGroupElementData<IWeapon> data = (someObject as InventoryGroupElementData<IWeapon>);
            InventoryGroupElementView view = _elements[data.Index];
            
            if (data.Item == null)
            {
                view.SetEmptyState(true);
            }
            else
            {
                view.SetCountText(GetCountBulletString(data.Item.WeaponMagazine));
                view.SetItemSprite(data.Item.Data.Icon);
                view.SetNameText(data.Item.Name);
                
                view.SetEmptyState(false);
            }
        }
        
        /// <summary>
        /// Formats "loaded/total". For example, 12 loaded with 90 total gives "12/90", and 12
        /// loaded with 10000 total gives "12/∞".
        /// </summary>
        private string GetCountBulletString(IWeaponMagazine magazine)
        {
            // Any total above 9999 is displayed as the infinity sign instead of a number.
            var totalBulletCountString = magazine.TotalBulletCount > 9999 ? "∞" : magazine.TotalBulletCount.ToString();
            return $"{magazine.BulletCount}/{totalBulletCountString}"; 
        }
        
        /// <summary>
        /// weapons[i] is written to _elements[i], so the array must not be longer than _elements.
        /// Null entries leave their slot's text untouched, and only the ammo label changes.
        /// </summary>
        private void UpdateWeaponsText(object someObject)
        {
            IWeapon[] weapons = (someObject as IWeapon[]);
            for (int i = 0; i < weapons.Length; i++)
            {
                if (weapons[i] != null)
                {
                    _elements[i].SetCountText(GetCountBulletString(weapons[i].WeaponMagazine));
                }
            }
        }

        /// <summary>
        /// Any filled slot under the pointer can start a drag. If several overlap, the last in
        /// array order wins.
        /// </summary>
        public void OnBeginDrag(PointerEventData eventData)
        {
            foreach (var element in _elements)
            {
                if (_uiUtility.GetScreenCoordinates(element.GetRectTransform()).Contains(eventData.position)
                    && element.IsEmpty == false)
                {
                    _dragEntity.Initialize(element);
                }
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (_dragEntity.InDrag)
            {
                _dragEntity.OnDrag(eventData);
            }
        }

        /// <summary>
        /// The throw-out area is checked first, so a drop there is always a discard even if a slot
        /// lies underneath.
        /// </summary>
        public void OnEndDrag(PointerEventData eventData)
        {
            if (_dragEntity.InDrag)
            {
                // Needed both for the discard event and as the source index of a Transpose pair.
                var dragElementIndex = Array.IndexOf(_elements, _dragEntity.CurrentElement);
            
                if (_uiUtility.GetScreenCoordinates((_throwOutItemAreaRectTransform)).Contains(eventData.position))
                {
                    // The slot is shown empty before the logic side processes
                    // RemoveWeaponFromView.
                    _dragEntity.CurrentElement.SetEmptyState(true);
                    _binder.InvokeEvent(EInventoryGroupWeaponWindowLogicUnit.RemoveWeaponFromView, dragElementIndex);
                }
                else
                {
                    // Each other slot under the pointer raises Transpose with (dragged index,
                    // target index). For example, dragging slot 1 onto slot 0 sends Key 1 and
                    // Value 0. Dropping on the dragged slot itself raises nothing.
                    foreach (var element in _elements)
                    {
                        if (_dragEntity.CurrentElement != element)
                        {
                            if (_uiUtility.GetScreenCoordinates(element.GetRectTransform()).Contains(eventData.position))
                            {
                                int indexElement = Array.IndexOf(_elements, element);
                                _binder.InvokeEvent(EInventoryGroupWeaponWindowLogicUnit.Transpose, new KeyValuePair<int, int>(dragElementIndex, indexElement));
                            }
                        }
                    }
                }

                // Runs after a discard, a move, or a drop on empty space, so the drag always ends
                // here.
                _dragEntity.OnEndDrag();
            }

        }

        /// <summary>
        /// Cancels a drag on request from the logic side. It does nothing before the helper exists.
        /// </summary>
        private void ResetDragState(object someObject)
        {
            _dragEntity?.OnEndDrag();
        }
        
        /// <summary>
        /// Disposing the binder removes the listeners registered in BinderInitialize. The null
        /// check handles a view destroyed before binding.
        /// </summary>
        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
