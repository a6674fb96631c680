/*
 * Commands for the main menu window, its battle button and the bank show press.
 */
namespace ShooterEngine.GameCore.Lobby.MainMenu.Enums
{
    public enum EMainMenuLogicUnit
    {
        ShowWindow,
        CloseWindow,
        BattleButtonPressed,
        SetBattleButtonState,
        BankShowPressed,
    }
}
