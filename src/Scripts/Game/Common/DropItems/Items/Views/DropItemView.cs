/*
 * Unity-side view of a drop item. It reacts to binder events from the logic object: it moves its
 * transform, remembers which IDropItem it shows, and returns its GameObject to the pool on
 * destroy.
 */
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.DropItems.Items.Enums;
using ShooterEngine.GameCore.Game.Common.DropItems.Items.Interfaces;
using ShooterEngine.General.Pool.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.DropItems.Items.Views
{
	public class DropItemView : MonoBehaviour, IView<EDropItemLogicUnit>
	{
		public IDropItem DropItem { get; private set; }

		private IPoolWrapper _poolWrapper;
		private IBinder<EDropItemLogicUnit> _binder;

		public void BinderInitialize(IBinder<EDropItemLogicUnit> binder)
		{
			_binder = binder;
			_binder.AddListenerVector3(EDropItemLogicUnit.SetPosition, SetPosition);
			// The payload is cast to IDropItem, so an object of any other type sent with this
			// event throws.
			_binder.AddListenerObject(EDropItemLogicUnit.SetDropItemToView, o => DropItem = (IDropItem) o);
			_binder.AddListenerObject(EDropItemLogicUnit.Destroy, Destroy);
		}

		public void SetDependences(IPoolWrapper poolWrapper)
		{
			_poolWrapper = poolWrapper;
		}

		private void SetPosition(Vector3 position)
		{
			transform.position = position;
		}

		private void Destroy(object someObject)
		{
			// If SetDependences was never called, the destroy event leaves the object in the
			// scene.
			_poolWrapper?.Despawn(gameObject);
		}

		public void OnDestroy()
		{
			_binder?.Dispose();
		}
	}
}
