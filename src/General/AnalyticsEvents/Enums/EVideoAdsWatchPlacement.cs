/*
 * Placements reported for video ad views: main screen or battle result.
 */
namespace ShooterEngine.General.AnalyticsEvents.Enums
{
    public enum EVideoAdsWatchPlacement
    {
        MainScreen,
        BattleResult,
    }
}
