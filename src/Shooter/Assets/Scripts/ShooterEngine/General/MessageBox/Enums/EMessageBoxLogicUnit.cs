/*
 * Lists the message box logic units, explicitly 0 to 6: show and hide, two button presses, and
 * three setters.
 */
namespace ShooterEngine.General.MessageBox.Enums
{
	public enum EMessageBoxLogicUnit
	{
		Show = 0,
		Hide = 1,
		ActionButtonPressed = 2,
		CancelButtonPressed = 3,
		SetMessageData = 4,
		SetRequestMessageData = 5,
		SetActionButtonState = 6,
	}
}
