/*
 * Shows armor pieces in a fixed set of slots. The player can drag a piece onto the throw-out area
 * to discard it, or onto another slot to exchange positions. Through the binder, InitializeView
 * creates the drag helper and clears every slot, SetItem fills or clears one slot, and
 * SetItemCount updates a count label. On a drop, the view finds the target with the IUiUtility
 * from SetDependencies and sends either RemoveItemFromView with the dragged index or Transpose
 * with a pair of indices. The logic side then decides what the slots show.
 */
using System;
using System.Collections.Generic;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Armor.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.Controllers;
using ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.Datas;
using ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
using ShooterEngine.General.UiUtility;
using UnityEngine;
using UnityEngine.EventSystems;

namespace ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.Views
{
    public class InventoryGroupArmorWindowView : MonoBehaviour, IView<EInventoryGroupWindowLogicUnit>, IBeginDragHandler, IDragHandler,
        IEndDragHandler
    {
        [SerializeField] private RectTransform _throwOutItemArea;
        [SerializeField] private InventoryGroupElementView[] _elements;
        /// <summary>
        /// Created when the InitializeView event arrives, so that event must precede any drag
        /// callback.
        /// </summary>
        private DragEntityInventory _dragEntity;

        private IUiUtility _uiUtility;
        private IBinder<EInventoryGroupWindowLogicUnit> _binder;
        public void BinderInitialize(IBinder<EInventoryGroupWindowLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EInventoryGroupWindowLogicUnit.InitializeView, InitializeView);
            _binder.AddListenerObject(EInventoryGroupWindowLogicUnit.SetItem, SetArmor);
            _binder.AddListenerObject(EInventoryGroupWindowLogicUnit.SetItemCount, SetArmorCount);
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
        /// Index picks the slot. A null Item empties it, and otherwise the icon and Item.Quantity
        /// are shown and the slot is marked filled.
        /// </summary>
        private void SetArmor(object someObject)
        {
            InventoryGroupElementData<IArmor> data = someObject as InventoryGroupElementData<IArmor>;


            InventoryGroupElementView view = _elements[data.Index];
            
            if (data.Item == null)
            {
                view.SetEmptyState(true);
            }
            else
            {
                view.SetItemSprite(data.Item.Data.Icon);
                view.SetCountText(data.Item.Quantity.ToString());
                view.SetEmptyState(false);
            }
        }
        
        /// <summary>
        /// Rewrites the count text only. The direct cast throws for a payload of the wrong type.
        /// </summary>
        private void SetArmorCount(object someObject)
        {
            InventoryGroupElementData<IArmor> data = (InventoryGroupElementData<IArmor>)someObject;
            _elements[data.Index].SetCountText(data.Item.Quantity.ToString());
        }

        /// <summary>
        /// Only a filled slot under the pointer starts a drag. When several match, the last in
        /// array order becomes the dragged slot.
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
        /// The throw-out area is tested before the slots, so a drop where it overlaps a slot counts
        /// as a discard and never as a move.
        /// </summary>
        public void OnEndDrag(PointerEventData eventData)
        {
            if (_dragEntity.InDrag) 
            {
                // This index is reused both for the removal event and as the source in any
                // Transpose pair.
                int dragElementIndex = Array.IndexOf(_elements, _dragEntity.CurrentElement);
                if (_uiUtility.GetScreenCoordinates(_throwOutItemArea).Contains(eventData.position))
                {
                    _dragEntity.CurrentElement.SetEmptyState(true);
                    _binder.InvokeEvent(EInventoryGroupWindowLogicUnit.RemoveItemFromView, dragElementIndex);
                }
                else
                {
                    // Each other slot under the pointer raises Transpose with (dragged index,
                    // target index). For example, dragging slot 0 onto slot 2 sends Key 0 and
                    // Value 2. The dragged slot is skipped, so dropping it back on itself raises
                    // nothing. This branch changes no visuals itself.
                    foreach (var element in _elements)
                    {
                        if (_dragEntity.CurrentElement != element)
                        {
                            if (_uiUtility.GetScreenCoordinates(element.GetRectTransform()).Contains(eventData.position))
                            {
                                int indexElement = Array.IndexOf(_elements, element);
                                _binder.InvokeEvent(EInventoryGroupWindowLogicUnit.Transpose, new KeyValuePair<int, int>(dragElementIndex, indexElement));
                            }
                        }
                    }
                }
                
                // Ends the drag after either outcome, including a drop on empty space that raised
                // no event.
                _dragEntity.OnEndDrag();
            }
        }

        /// <summary>
        /// Lets the logic side cancel a drag. It does nothing before InitializeView has created the
        /// helper.
        /// </summary>
        private void ResetDragState(object someObject)
        {
            _dragEntity?.OnEndDrag();
        }
        
        /// <summary>
        /// Disposing the binder drops the listeners added in BinderInitialize. The null check
        /// covers a view that was never bound.
        /// </summary>
        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }

}
