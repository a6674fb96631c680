/*
 * Commands for the login screen: the login press, showing and hiding error text, and setting the
 * state of the button and the nickname field.
 */
namespace ShooterEngine.GameCore.Login.Enums
{
    public enum ELoginLogicUnit
    {
        LoginButtonPress,
        ShowErrorText,
        HideErrorText,
        LoginButtonSetState,
        NicknameInputFieldSetState,
        NicknameInputFieldSetText,
    }
}
