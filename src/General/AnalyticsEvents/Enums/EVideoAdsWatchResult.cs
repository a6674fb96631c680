/*
 * Outcome reported for a video ad view: failed, skipped or finished.
 */
namespace ShooterEngine.General.AnalyticsEvents.Enums
{
    public enum EVideoAdsWatchResult
    {
        Failed,
        Skipped,
        Finished
    }
}
