/*
 * UI buttons reported to analytics: start battle and the three mode buttons.
 */
namespace ShooterEngine.General.AnalyticsEvents.Enums
{
    public enum EUiButton
    {
        StartBattle,
        Survival,
        Deathmatch,
        Polygon,
    }
}
