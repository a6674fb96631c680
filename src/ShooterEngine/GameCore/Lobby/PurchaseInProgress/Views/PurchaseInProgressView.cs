/*
 * Fades a purchase-in-progress overlay in and out: binder Show and Close events start a fade on a
 * CanvasGroupFader built in Awake, and Update advances that fade each frame by the frame's delta
 * time. The binder is disposed when the object is destroyed.
 */
#region namespaces

using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Lobby.PurchaseInProgress.Enums;
using Unity.Components;
using UnityEngine;

#endregion

namespace ShooterEngine.GameCore.Lobby.PurchaseInProgress.Views
{
	public class PurchaseInProgressView : MonoBehaviour, IView<EPurchaseInProgressLogicUnit>
	{
		[SerializeField] private CanvasGroup _canvasGroup;

		private CanvasGroupFader _canvasGroupFader;

		private IBinder<EPurchaseInProgressLogicUnit> _binder;


		private void Awake()
		{
			_canvasGroupFader = new CanvasGroupFader(_canvasGroup);
		}

		#region IView

		public void BinderInitialize(IBinder<EPurchaseInProgressLogicUnit> binder)
		{
			_binder = binder;
			_binder.AddListenerObject(EPurchaseInProgressLogicUnit.Show, Show);
			_binder.AddListenerObject(EPurchaseInProgressLogicUnit.Close, Close);
		}

		#endregion

		private void Update()
		{
			// The fader only progresses through this call, so disabling the component pauses any
			// running fade.
			_canvasGroupFader.CustomUpdate(Time.deltaTime);
		}

		private void Show(object someObject)
		{
			_canvasGroupFader.StartShowFade();
		}

		private void Close(object someObject)
		{
			_canvasGroupFader.StartHideFade();
		}

		#region OnDestroy

		public void OnDestroy()
		{
			// Skips disposal when BinderInitialize never ran, leaving the binder null.
			if(_binder == null)
			{
				return;
			}

			_binder.Dispose();
		}

		#endregion
	}
}
