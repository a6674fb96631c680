/*
 * Lists the general settings logic units, explicitly 0 to 10: open and close, button presses,
 * volume changes, and the steps for nickname input, error, focus and end of editing.
 */
namespace ShooterEngine.General.SettingsWindow.Enums
{
	public enum ESettingsGeneralLogicUnit
	{
		Open = 0,
		Close = 1,
		OpenButtonPressed = 2,
		CloseButtonPressed = 3,
		ChangeNicknamePressed = 4,
		ChangeSoundsVolume = 5,
		ChangeMusicVolume = 6,
		SetNicknameInputText = 7,
		SetNicknameErrorText = 8,
		SetFocusInputField = 9,
		EndEditNickname = 10,
	}
}
