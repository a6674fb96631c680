/*
 * Lists the controls settings logic units, explicitly 0 to 7: show and close, open, back and close
 * buttons, two layout buttons, and button selection.
 */
namespace ShooterEngine.General.SettingsWindow.Enums
{
	public enum ESettingsControlsLogicUnit
	{
		Show = 0,
		Close = 1,
		OpenButtonPressed = 2,
		BackButtonPressed = 3,
		CloseButtonPressed = 4,
		DefaultLayoutButtonPressed = 5,
		AlternateLayoutButtonPressed = 6,
		SelectButton = 7,
	}
}
