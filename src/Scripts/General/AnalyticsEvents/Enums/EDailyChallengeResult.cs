/*
 * Result reported for a daily challenge: skip or finish.
 */
namespace ShooterEngine.General.AnalyticsEvents.Enums
{
    public enum EDailyChallengeResult
    {
        Skip,
        Finish,
    }
}
