/*
 * Combines ILogic over ESettingsLanguageLogicUnit with IWindow; declares no members itself.
 */
using Engine.Extensions.WindowController.Interfaces;
using Engine.LBV.Interfaces;
using ShooterEngine.General.SettingsWindow.Enums;

namespace ShooterEngine.General.SettingsWindow.Interfaces
{
	public interface ISettingsLanguageController
		: ILogic<ESettingsLanguageLogicUnit>
		, IWindow
	{
	}
}
