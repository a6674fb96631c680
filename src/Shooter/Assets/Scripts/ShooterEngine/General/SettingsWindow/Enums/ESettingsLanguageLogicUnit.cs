/*
 * Lists the language settings logic units, explicitly 0 to 6: open and close, four button presses,
 * and language selection.
 */
namespace ShooterEngine.General.SettingsWindow.Enums
{
	public enum ESettingsLanguageLogicUnit
	{
		Open = 0,
		Close = 1,
		OpenButtonPressed = 2,
		CloseButtonPressed = 3,
		BackButtonPressed = 4,
		LanguageButtonPressed = 5,
		SelectLanguage = 6,
	}
}
