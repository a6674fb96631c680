/*
 * Connects an inventory window's Unity UI to logic through an IBinder keyed by
 * EInventoryWindowLogicUnit. BinderInitialize must run first: it registers the handlers that the
 * logic side invokes (InitializeView, Show, Hide, SetInventoryButtonState). It also wires three
 * buttons to send show or hide requests back through the same binder. InitializeView hands the
 * four group views to the logic as event payloads, and OnDestroy disposes the binder.
 */
using Engine.LBV;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.Views
{
    public class InventoryWindowView : MonoBehaviour, IView<EInventoryWindowLogicUnit>
    {
        public InventoryGroupAmmoWindowView InventoryGroupBackpackWindowView;
        public InventoryGroupArmorWindowView InventoryGroupArmorWindowView;
        public InventoryGroupWeaponWindowView InventoryGroupWeaponWindowView;
        public InventoryGroupAidKitsWindowView InventoryGroupAidKitsWindowView;
        [SerializeField] private Button _inventoryButton;
        [SerializeField] private Button _closeButton;
        [SerializeField] private Button _backgroundCloseButton;
        [SerializeField] private GameObject _inventoryObject;
        /// <summary>
        /// Stays null until BinderInitialize runs; the button lambdas and every handler read it, so
        /// none of them work before that call.
        /// </summary>
        private IBinder<EInventoryWindowLogicUnit> _binder;

        public void BinderInitialize(IBinder<EInventoryWindowLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(EInventoryWindowLogicUnit.InitializeView, InitializeView);
            _binder.AddListenerObject(EInventoryWindowLogicUnit.Show, Show);
            _binder.AddListenerObject(EInventoryWindowLogicUnit.Hide, Hide);
            _binder.AddListenerObject(EInventoryWindowLogicUnit.SetInventoryButtonState, SetInventoryButtonState);
            _inventoryButton.onClick.AddListener(() => _binder.InvokeEvent(EInventoryWindowLogicUnit.ShowInventoryFromView));
            _closeButton.onClick.AddListener(() => _binder.InvokeEvent(EInventoryWindowLogicUnit.HideInventoryFromView));
            _backgroundCloseButton.onClick.AddListener(() => _binder.InvokeEvent(EInventoryWindowLogicUnit.HideInventoryFromView));
        }

        private void InitializeView(object someObject)
        {
            // Each group view is sent as the payload of its own event; the field typed
            // InventoryGroupAmmoWindowView goes out as the backpack group.
            _binder.InvokeEvent(EInventoryWindowLogicUnit.SetBackpackGroupView, InventoryGroupBackpackWindowView);
            _binder.InvokeEvent(EInventoryWindowLogicUnit.SetWeaponGroupView, InventoryGroupWeaponWindowView);
            _binder.InvokeEvent(EInventoryWindowLogicUnit.SetArmorGroupView, InventoryGroupArmorWindowView);
            _binder.InvokeEvent(EInventoryWindowLogicUnit.SetAidKitsGroupView, InventoryGroupAidKitsWindowView);
        }

        private void Show(object someObject)
        {
            _inventoryObject.SetActive(true);
        }

        private void Hide(object someObject)
        {
            _inventoryObject.SetActive(false);
        }

        private void SetInventoryButtonState(object someObject)
        {
            // The payload must be a boxed bool; any other value, including null, throws on this
            // cast.
            var state = (bool)someObject;
            _inventoryButton.gameObject.SetActive(state);
        }

        public void OnDestroy()
        {
            // The null check covers a view destroyed before BinderInitialize ran.
            _binder?.Dispose();
        }
    }
}
