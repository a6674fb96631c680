/*
 * Logic units that show or close the purchase-in-progress view.
 */
namespace ShooterEngine.GameCore.Lobby.PurchaseInProgress.Enums
{
    public enum EPurchaseInProgressLogicUnit
    {
        Show,
        Close,
    }
}
