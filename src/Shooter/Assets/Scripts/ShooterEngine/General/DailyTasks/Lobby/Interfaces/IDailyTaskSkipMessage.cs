/*
 * Show takes one currency and price for skipping and another pair for the completed task, plus an
 * Action<bool> onClosed. The message is also disposable and an ILogic over
 * EDailyTaskSkipMessageLogicUnit.
 */
using System;
using Engine.LBV.Interfaces;
using ShooterEngine.General.DailyTasks.Lobby.Enums;
using ShooterEngine.General.Enums;

namespace ShooterEngine.General.DailyTasks.Lobby.Interfaces
{
	public interface IDailyTaskSkipMessage:IDisposable, ILogic<EDailyTaskSkipMessageLogicUnit>
	{
		void Show
		(
			ECurrencyType skipCurrency,
			int skipPrice,
			ECurrencyType complitedCurrency,
			int complitedPrice,
			Action<bool> onClosed
		);
		void Close();
	}
}
