/*
 * Commands for the skins shop. They cover opening, closing, attaching skin views and models,
 * retranslating, restoring purchases, enabling the restore button, and the bank and close presses.
 */
namespace ShooterEngine.GameCore.Lobby.Shop.Skins.Enums
{
    public enum EShopSkinsLogicUnit
    {
        Open,
        Close,
        OpenBankButtonPressed,
        AttachSkinView,
        AttachSkinModel,
        Retranslate,
        RestorePurchasesPressed,
        RestoreButtonEnable,
        CloseButtonPressed
    }
}
