/*
 * Commands for the bank shop: open, close, attaching a view, and the skins and close button
 * presses.
 */
namespace ShooterEngine.GameCore.Lobby.Shop.Bank.Enums
{
    public enum EShopBankLogicUnit
    {
        Open,
        Close,
        AttachView,
        OpenSkinsButtonPressed,
        CloseButtonPressed,
    }
}
