/*
 * Coordinates the inventory window. It receives the four group views from its own view, builds one
 * logic object per inventory group, and forwards throw requests outward as item data.
 * BinderInitialize registers the listeners, and the four group views must be stored through them
 * before Initialize reaches its Bind calls, which follow the InitializeView event it raises first.
 * Show and hide requests from the view go to the window state machine, while Show and Close called
 * from outside send events to the view. Dispose detaches the throw handlers and disposes each
 * group logic.
 */
using ShooterEngine.GameCore.Game.Common.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.Ammo.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.AidKits.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Armor.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.Logics;
using ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.Views;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using Engine.LBV.Controllers;
using Engine.LBV.Interfaces;
using ShooterEngine.General.UiUtility;
using Engine.Extensions.WindowFSM.Interfaces;
using System;

namespace ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.Controllers
{
    public class InventoryWindowController : IInventoryWindow
    {
        private readonly IWindowFSM<EGameWindowType> _windowFsm;
        private readonly IUiUtility _uiUtility;

        /// <summary>
        /// Raised with the item's Data whenever any of the four groups throws an item.
        /// </summary>
        public event Action<IInventoryItemData> OnThrowItem;

        private IInventoryGroupWindowLogic<EInventoryGroupWindowLogicUnit, IAmmo> _ammoGroupWindow;
        private IInventoryGroupWindowLogic<EInventoryGroupWindowLogicUnit, IArmor> _armorGroupWindow;
        private IInventoryGroupWindowLogic<EInventoryGroupWindowLogicUnit, IAidKit> _aidKitsGroupWindow;
        private IInventoryGroupWeaponWindowLogic _weaponGroupWindow;

        private InventoryGroupAmmoWindowView _ammoView;
        private InventoryGroupArmorWindowView _armorView;
        private InventoryGroupWeaponWindowView _weaponView;
        private InventoryGroupAidKitsWindowView _aidKitsView;

        private IBinder<EInventoryWindowLogicUnit> _binder;

        public InventoryWindowController(IWindowFSM<EGameWindowType> windowFsm, IUiUtility uiUtility)
        {
            _windowFsm = windowFsm;
            _uiUtility = uiUtility;
        }

        public void BinderInitialize(IBinder<EInventoryWindowLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(EInventoryWindowLogicUnit.SetBackpackGroupView, SetBackpackGroupView);
            _binder.AddListenerObject(EInventoryWindowLogicUnit.SetArmorGroupView, SetArmorGroupView);
            _binder.AddListenerObject(EInventoryWindowLogicUnit.SetWeaponGroupView, SetWeaponGroupView);
            _binder.AddListenerObject(EInventoryWindowLogicUnit.SetAidKitsGroupView, SetAidKitsGroupView);

            // These view requests only advance the window state machine to InventoryWindow or
            // NothingWindow; they send no event back to the view here.
            _binder.AddListenerObject(EInventoryWindowLogicUnit.ShowInventoryFromView, o =>
            {
                _windowFsm.Advance(EGameWindowType.InventoryWindow);
            });

            _binder.AddListenerObject(EInventoryWindowLogicUnit.HideInventoryFromView, o =>
            {
                _windowFsm.Advance(EGameWindowType.NothingWindow);
            });
        }

        public void Initialize(IInventory inventory)
        {
            // Raised before the logic objects exist; the group view fields must be filled by the
            // time the Bind calls below run, or null views are bound.
            _binder.InvokeEvent(EInventoryWindowLogicUnit.InitializeView);

            _ammoGroupWindow = new InventoryGroupAmmoWindowLogic();
            _armorGroupWindow = new InventoryGroupArmorWindowLogic();
            _weaponGroupWindow = new InventoryGroupWeaponWindowLogic();
            _aidKitsGroupWindow = new InventoryGroupAidKitsWindowLogic();

            // Each logic is bound to its view before Initialize, because the weapon logic's
            // Initialize sends through its binder right away.
            _ammoGroupWindow.Bind(_ammoView);
            _armorGroupWindow.Bind(_armorView);
            _weaponGroupWindow.Bind(_weaponView);
            _aidKitsGroupWindow.Bind(_aidKitsView);
            
            _ammoGroupWindow.Initialize(inventory.Ammos);
            _armorGroupWindow.Initialize(inventory.Armor);
            _weaponGroupWindow.Initialize(inventory.Weapons);
            _aidKitsGroupWindow.Initialize(inventory.AidKits);

            // All four groups feed one handler, so outside listeners see only the item's Data and
            // not which group it came from.
            _ammoGroupWindow.OnThrowItem += OnThrowInventoryItem;
            _armorGroupWindow.OnThrowItem += OnThrowInventoryItem;
            _weaponGroupWindow.OnThrowItem += OnThrowInventoryItem;
            _aidKitsGroupWindow.OnThrowItem += OnThrowInventoryItem;
        }

        /// <summary>
        /// Weapons reach this handler through method-group conversion, since IWeapon is an
        /// IInventoryItem.
        /// </summary>
        private void OnThrowInventoryItem(IInventoryItem item)
        {
            OnThrowItem?.Invoke(item.Data);
        }

        private void SetBackpackGroupView(object someObject)
        {
            // Each setter casts the payload to its concrete view type, so a wrong object throws.
            // It then hands the view the shared UI utility before any logic binds to it.
            _ammoView = (InventoryGroupAmmoWindowView) someObject;
            _ammoView.SetDependencies(_uiUtility);
        }
        
        private void SetArmorGroupView(object someObject)
        {
            _armorView = (InventoryGroupArmorWindowView) someObject;
            _armorView.SetDependencies(_uiUtility);
        }
        
        private void SetWeaponGroupView(object someObject)
        {
            _weaponView = (InventoryGroupWeaponWindowView) someObject;
            _weaponView.SetDependencies(_uiUtility);
        }
        private void SetAidKitsGroupView(object someObject)
        {
            _aidKitsView = (InventoryGroupAidKitsWindowView) someObject;
            _aidKitsView.SetDependencies(_uiUtility);
        }

        public void SetInventoryButtonState(bool state)
        {
            // Passes the flag to the view as a boxed bool.
            _binder.InvokeEvent(EInventoryWindowLogicUnit.SetInventoryButtonState, state);
        }
        
        public void Show()
        {
            _binder.InvokeEvent(EInventoryWindowLogicUnit.Show);
        }

        public void Close()
        {
            // Every group's drag state is reset before Hide, so no drag stays active after the
            // window closes.
            _ammoGroupWindow.ResetDragState();
            _armorGroupWindow.ResetDragState();
            _weaponGroupWindow.ResetDragState();
            _aidKitsGroupWindow.ResetDragState();

            _binder.InvokeEvent(EInventoryWindowLogicUnit.Hide);
        }
        
        public void Dispose()
        {
            // Handlers are detached before each logic is disposed; the weapon logic's Dispose also
            // nulls its own OnThrowItem.
            _ammoGroupWindow.OnThrowItem -= OnThrowInventoryItem;
            _armorGroupWindow.OnThrowItem -= OnThrowInventoryItem;
            _weaponGroupWindow.OnThrowItem -= OnThrowInventoryItem;
            _aidKitsGroupWindow.OnThrowItem -= OnThrowInventoryItem;
            
            _ammoGroupWindow.Dispose();
            _armorGroupWindow.Dispose();
            _weaponGroupWindow.Dispose();
            _aidKitsGroupWindow.Dispose();
            
            // This controller's own outside listeners are dropped last.
            OnThrowItem = null;
        }
    }
}
