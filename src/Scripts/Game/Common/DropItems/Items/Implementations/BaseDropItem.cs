/*
 * Shared base for drop items in the world. It holds the item type, position and serialized Value,
 * and it reaches its view only through the logic binder, using EDropItemLogicUnit events.
 * BinderInitialize must set the binder before SetPosition or Build is called. Build must run
 * before Destroy, because Destroy uses the mediator and sync manager that Build stores. Destroy
 * reports the take through the sync manager and then tears the item down locally, while
 * DestroyWithoutSync skips that report.
 */
using System;
using System.Collections.Generic;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using ShooterEngine.GameCore.Game.Common.DropItems.Enums;
using ShooterEngine.GameCore.Game.Common.DropItems.Interfaces;
using ShooterEngine.GameCore.Game.Common.DropItems.Items.Enums;
using ShooterEngine.GameCore.Game.Common.DropItems.Items.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.DropItems.Items.Implementations
{
	public abstract class BaseDropItem : IDropItem, Engine.LBV.Interfaces.ILogic<EDropItemLogicUnit>, IDisposable
	{
		protected Engine.LBV.Interfaces.IBinder<EDropItemLogicUnit> _binder;
		protected IDropItemMediator _dropItemMediator;
		protected IDropItemSyncManager _dropItemSyncManager;

		private Sprite _icon;

		public abstract int Count { get; }

		public event Action<IDropItem> OnItemChange;
		public event Action OnItemDestroy;

		public EDropItemType ItemType { get; }
		public Vector3 Position { get; protected set; }
		public string Value { get; protected set; }

		protected BaseDropItem(EDropItemType itemType)
		{
			ItemType = itemType;
		}

		protected void RaiseOnItemChange(IDropItem dropItem)
		{
			OnItemChange?.Invoke(dropItem);
		}

		public virtual void BinderInitialize(Engine.LBV.Interfaces.IBinder<EDropItemLogicUnit> binder)
		{
			_binder = binder;
		}

		public void SetPosition(Vector3 position)
		{
			// Position is stored so logic code can read it, then forwarded to the view so the
			// object moves.
			Position = position;

			_binder.InvokeEvent(EDropItemLogicUnit.SetPosition, position);
		}

		public void SetIcon(Sprite icon)
		{
			_icon = icon;
		}

		public void Build(IDropItemMediator dropItemMediator, IDropItemSyncManager dropItemSyncManager)
		{
			// The view receives this item before mediator registration, so it can already refer to
			// its logic object.
			_binder.InvokeEvent(EDropItemLogicUnit.SetDropItemToView, this);
			
			_dropItemMediator = dropItemMediator;
			_dropItemSyncManager = dropItemSyncManager;
			// DestroyWithoutSync undoes this registration.
			_dropItemMediator.Register(this);
		}

		public void DestroyWithoutSync()
		{
			_dropItemMediator.UnRegister(this);
			// Subscribers hear about destruction before Dispose clears them at the end of this
			// method.
			OnItemDestroy?.Invoke();
			
			_binder.InvokeEvent(EDropItemLogicUnit.Destroy, (object) null);
			
			Dispose();
		}

		public void Destroy()
		{
			_dropItemSyncManager.SendTakeItem(this);
			DestroyWithoutSync();
		}

		public abstract void Take(ICharacter character, IInventoryItemData inventoryItemData);
		public abstract IEnumerable<IInventoryItemData> GetItems();
		public abstract void AddInnerItem(IInventoryItemData inventoryItemData);
		public abstract void RemoveInnerItem(IInventoryItemData inventoryItemData);

		public void Dispose()
		{
			// After this, OnItemChange and OnItemDestroy reach none of the earlier listeners.
			OnItemChange = null;
			OnItemDestroy = null;
		}
	}
}
