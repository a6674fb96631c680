/*
 * Lists the server settings logic units, explicitly 0 to 6, including attaching a region row and
 * selecting a region.
 */
namespace ShooterEngine.General.SettingsWindow.Enums
{
	public enum ESettingsServerLogicUnit
	{
		Open = 0,
		Close = 1,
		OpenButtonPressed = 2,
		BackButtonPressed = 3,
		CloseButtonPressed = 4,
		AttachRegionRow = 5,
		SelectRegion = 6,
	}
}
