/*
 * Opens and closes the purchase-in-progress window by forwarding each call to the binder as an
 * event with no payload. BinderInitialize must run before Show or Close is called.
 */
#region namespaces

using Engine.Extensions.WindowController.Interfaces;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Lobby.PurchaseInProgress.Enums;
using ShooterEngine.GameCore.Lobby.PurchaseInProgress.Interfaces;

#endregion

namespace ShooterEngine.GameCore.Lobby.PurchaseInProgress.Controllers
{
	public class PurchaseInProgressController : IPurchaseInProgressController, IWindow, ILogic<EPurchaseInProgressLogicUnit>
	{
		private IBinder<EPurchaseInProgressLogicUnit> _binder;

		public void BinderInitialize(IBinder<EPurchaseInProgressLogicUnit> binder)
		{
			_binder = binder;
		}

		public void Show()
		{
			_binder.InvokeEvent(EPurchaseInProgressLogicUnit.Show, null);
		}

		public void Close()
		{
			_binder.InvokeEvent(EPurchaseInProgressLogicUnit.Close, null);
		}

		#region OnDestroy

		/// <summary>
		/// Does nothing when BinderInitialize never ran.
		/// </summary>
		public void OnDestroy()
		{
			if(_binder == null)
			{
				return;
			}

			_binder.Dispose();
		}

		#endregion
	}
}
