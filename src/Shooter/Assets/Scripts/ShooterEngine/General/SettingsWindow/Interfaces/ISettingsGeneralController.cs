/*
 * Describes a general settings window that receives open and close TWindowType states, with no
 * back state unlike the controls window, plus Initialize and float setters for the sound and music
 * volumes.
 */
using Engine.Extensions.WindowController.Interfaces;
using Engine.LBV.Interfaces;
using ShooterEngine.General.SettingsWindow.Enums;

namespace ShooterEngine.General.SettingsWindow.Interfaces
{
	public interface ISettingsGeneralController<TWindowType>
		: ILogic<ESettingsGeneralLogicUnit>
		, IWindow
		where TWindowType : struct
	{
		void Initialize();
		void SetSoundsVolume(float value);
		void SetMusicVolume(float value);

		void SetFsmStates
		(
			TWindowType openState,
			TWindowType closeState
		);
	}
}
