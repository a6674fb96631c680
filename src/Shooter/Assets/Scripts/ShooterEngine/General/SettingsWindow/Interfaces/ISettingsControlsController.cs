/*
 * Describes a controls settings window that is an ILogic over ESettingsControlsLogicUnit and is
 * told which TWindowType values stand for open, back and close. The struct constraint lets
 * TWindowType be an enum.
 */
using Engine.Extensions.WindowController.Interfaces;
using Engine.LBV.Interfaces;
using ShooterEngine.General.SettingsWindow.Enums;

namespace ShooterEngine.General.SettingsWindow.Interfaces
{
	public interface ISettingsControlsController<TWindowType>
		: ILogic<ESettingsControlsLogicUnit>
		, IWindow
		where TWindowType : struct
	{
		void SetFsmStates
		(
			TWindowType openState,
			TWindowType backState,
			TWindowType closeState
		);
	}
}
