/*
 * Analytics categories for soft currency: buying items, buying soft currency, and rewards.
 */
namespace ShooterEngine.General.AnalyticsEvents.Enums
{
    public enum ESoftCurrencyCategory
    {
        BuyItem,
        BuySoft,
        Reward,
    }
}
