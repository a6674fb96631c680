/*
 * Unity view for the death area that reacts to commands sent through a binder keyed by logic-unit
 * ids. BinderInitialize must be called before any command can reach it. It registers handlers that
 * show, hide, scale and move the area object, and it answers position requests by raising an event
 * back through the same binder.
 */
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Survival.DeathArea.Enums;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Survival.DeathArea.Views
{
	public class DeathAreaView : MonoBehaviour, IView<EDeathAreaLogicUnit>
	{
		[SerializeField] private GameObject _areaObject;

		private IBinder<EDeathAreaLogicUnit> _binder;

		public void BinderInitialize(IBinder<EDeathAreaLogicUnit> binder)
		{
			_binder = binder;

			AddListenersToBinder();
		}

		private void AddListenersToBinder()
		{
			_binder.AddListenerObject(EDeathAreaLogicUnit.Show, Show);
			_binder.AddListenerObject(EDeathAreaLogicUnit.Hide, Hide);

			_binder.AddListenerObject(EDeathAreaLogicUnit.GetPositionFromLogic, GetPosition);
			_binder.AddListenerObject(EDeathAreaLogicUnit.SetSize, SetSize);
			_binder.AddListenerVector3(EDeathAreaLogicUnit.SetPosition, SetPosition);
		}

		private void Show(object someObject)
		{
			// Unboxing demands a boxed float, so a boxed int or double here would throw
			// InvalidCastException. The same value scales all three axes.
			var area = (float)someObject;

			_areaObject.transform.localScale = new Vector3(area, area, area);
			_areaObject.SetActive(true);
		}

		private void Hide(object someObject)
		{
			_areaObject.SetActive(false);
		}

		private void SetSize(object someObject)
		{
			var area = (float)someObject;

			_areaObject.transform.localScale = new Vector3(area, area, area);
		}

		private void SetPosition(Vector3 position)
		{
			_areaObject.transform.position = position;
		}

		private void GetPosition(object someObject)
		{
			// The request's payload is ignored; the answer goes back as a separate event carrying
			// the world position.
			_binder.InvokeEvent(EDeathAreaLogicUnit.SetPositionFromView, _areaObject.transform.position);
		}

		public void OnDestroy()
		{
			// The null-conditional call keeps a view destroyed before BinderInitialize from
			// throwing.
			_binder?.Dispose();
		}
	}
}
