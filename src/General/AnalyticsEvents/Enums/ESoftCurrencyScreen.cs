/*
 * Screen reported for soft currency analytics: battle results or shop.
 */
namespace ShooterEngine.General.AnalyticsEvents.Enums
{
    public enum ESoftCurrencyScreen
    {
        BattleResults,
        Shop,
    }
}
