/*
 * Show takes one offer and an Action<bool> onWindowClose, Close takes no arguments, and the
 * controller is an ILogic over EOfferwallWindowLogicUnit and is disposable.
 */
using System;
using Engine.LBV.Interfaces;
using ShooterEngine.General.Offerwall.Common.Enums;
using ShooterEngine.General.Offerwall.Storage.Data;

namespace ShooterEngine.General.Offerwall.Common.Interfaces
{
	public interface IOfferwallWindowController
		: ILogic<EOfferwallWindowLogicUnit>
		, IDisposable
	{
		void Show(OfferItemData offerItem, Action<bool> onWindowClose);
		void Close();
	}
}
