/*
 * Scene side of the decal controller: it parents each new decal under a chosen transform and, when
 * destroyed, tells the controller so it stops listening.
 */
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Decals.Enums;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Characters.Decals.Views
{
	public class DecalControllerView : MonoBehaviour, IView<EDecalLogicUnit>
	{
		[SerializeField]
		private Transform _decalsParent;

		private IBinder<EDecalLogicUnit> _binder;

		public void BinderInitialize(IBinder<EDecalLogicUnit> binder)
		{
			_binder = binder;
			_binder.AddListenerObject(EDecalLogicUnit.AddNewDecal, AddNewDecal);
		}

		/// <summary>
		/// The payload must be a GameObject or the cast throws; the scale is reset because
		/// reparenting keeps world scale by default.
		/// </summary>
		private void AddNewDecal(object someObject)
		{
			var view = (GameObject)someObject;
			view.transform.SetParent(_decalsParent);
			view.transform.localScale = Vector3.one;
		}

		/// <summary>
		/// DestroyByView is raised before the binder is disposed, so the controller's Dispose runs
		/// while the binder still delivers events.
		/// </summary>
		public void OnDestroy()
		{
			_binder?.InvokeEvent(EDecalLogicUnit.DestroyByView, null);
			_binder?.Dispose();
		}
	}
}
