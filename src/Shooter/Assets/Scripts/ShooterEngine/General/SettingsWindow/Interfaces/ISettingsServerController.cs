/*
 * Describes a server settings window that is updatable and an ILogic over
 * ESettingsServerLogicUnit, and is given its region codes through InitializeRegions.
 */
using Engine.Extensions.Unity.Interfaces;
using Engine.Extensions.WindowController.Interfaces;
using Engine.LBV.Interfaces;
using ShooterEngine.General.SettingsWindow.Enums;

namespace ShooterEngine.General.SettingsWindow.Interfaces
{
	public interface ISettingsServerController
		: ILogic<ESettingsServerLogicUnit>
		, IWindow
		, IUpdatable
	{
		void InitializeRegions(CloudRegionCode[] regions);
	}
}
