/*
 * Shows a button for one OfferItemData or hides it, and takes a press callback and a
 * show-offerwall flag through setters. It is an ILogic over EOfferwallInfoLogicUnit and is
 * disposable.
 */
using System;
using Engine.LBV.Interfaces;
using ShooterEngine.General.Offerwall.Common.Enums;
using ShooterEngine.General.Offerwall.Storage.Data;

namespace ShooterEngine.General.Offerwall.Common.Interfaces
{
	public interface IOfferwallInfoController
		: ILogic<EOfferwallInfoLogicUnit>
		, IDisposable
	{
		void SetOnOfferwallButtonPress(Action onButtonPress);
		void SetIsShowOfferwall(bool state);

		void ShowButton(OfferItemData offer);
		void HideButton();
	}
}
