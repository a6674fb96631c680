/*
 * Shows ammo stacks in a fixed set of slots and lets the player drag a stack out to discard it.
 * The logic side talks to it through the binder. InitializeView creates the drag helper and clears
 * all slots, SetItem fills or clears a slot by index, and SetItemCount rewrites only a slot's
 * count label. Drag callbacks use the IUiUtility from SetDependencies to find the slot under the
 * pointer and the throw-out area. A discard is reported back as RemoveItemFromView with the slot
 * index.
 */
using System;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Ammo.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.Controllers;
using ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.Datas;
using ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
using ShooterEngine.General.UiUtility;
using UnityEngine;
using UnityEngine.EventSystems;

namespace ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.Views
{
    public class InventoryGroupAmmoWindowView : MonoBehaviour, IView<EInventoryGroupWindowLogicUnit>, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [SerializeField] private RectTransform _throwOutItemAreaRectTransform;
        [SerializeField] private InventoryGroupElementView[] _elements;
        /// <summary>
        /// Exists only after the InitializeView event, which must therefore come before any drag
        /// callback.
        /// </summary>
        private DragEntityInventory _dragEntity;
        
        private IUiUtility _uiUtility;
        private IBinder<EInventoryGroupWindowLogicUnit> _binder;

        public void BinderInitialize(IBinder<EInventoryGroupWindowLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EInventoryGroupWindowLogicUnit.InitializeView, InitializeView);
            _binder.AddListenerObject(EInventoryGroupWindowLogicUnit.SetItem, SetAmmo);
            _binder.AddListenerObject(EInventoryGroupWindowLogicUnit.SetItemCount, SetAmmoCount);
            _binder.AddListenerObject(EInventoryGroupWindowLogicUnit.ResetDragState, ResetDragState);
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
        /// Index selects the slot and a null Item clears it. The first count label comes from
        /// Item.Data.Quantity, while later updates in SetAmmoCount read Item.Quantity.
        /// </summary>
        private void SetAmmo(object someObject)
        {
            InventoryGroupElementData<IAmmo> data = someObject as InventoryGroupElementData<IAmmo>;
            InventoryGroupElementView view = _elements[data.Index];
            
            if (data.Item == null)
            {
                view.SetEmptyState(true);
            }
            else
            {
                view.SetItemSprite(data.Item.Data.Icon);
                view.SetCountText(data.Item.Data.Quantity.ToString());
                view.SetEmptyState(false);
            }
        }
        
        /// <summary>
        /// Changes only the count text of the slot at data.Index and leaves the icon and empty
        /// state as they are. The direct cast throws InvalidCastException for a payload of another
        /// type instead of giving null.
        /// </summary>
        private void SetAmmoCount(object someObject)
        {
            InventoryGroupElementData<IAmmo> data = (InventoryGroupElementData<IAmmo>)someObject;
            _elements[data.Index].SetCountText(data.Item.Quantity.ToString());
        }

        /// <summary>
        /// Any non-empty slot under the pointer can start a drag. If more than one matches, the
        /// last in array order wins because Initialize is called for each one.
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
        /// The index is taken before the drop test because the removal event needs it. Releasing
        /// outside the throw-out area only ends the drag.
        /// </summary>
        public void OnEndDrag(PointerEventData eventData)
        {
            if (_dragEntity.InDrag)
            {
                int indexElement = Array.IndexOf(_elements, _dragEntity.CurrentElement);

                if (_uiUtility.GetScreenCoordinates((_throwOutItemAreaRectTransform)).Contains(eventData.position)) 
                {
                    // The slot is cleared locally first and the logic side is then told which
                    // index to remove.
                    _dragEntity.CurrentElement.SetEmptyState(true);
                    _binder.InvokeEvent(EInventoryGroupWindowLogicUnit.RemoveItemFromView, indexElement);
                }

                _dragEntity.OnEndDrag();
            }
        }

        /// <summary>
        /// Cancels a drag on request from the logic side. It does nothing if the drag helper has
        /// not been created yet.
        /// </summary>
        private void ResetDragState(object someObject)
        {
            _dragEntity?.OnEndDrag();
        }
        
        /// <summary>
        /// Disposing the binder ends the subscriptions made in BinderInitialize. The null check
        /// covers a view destroyed before it was bound.
        /// </summary>
        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
