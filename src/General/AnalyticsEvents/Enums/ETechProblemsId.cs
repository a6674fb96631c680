/*
 * Analytics identifiers for technical problems, which has only FpsLag.
 */
namespace ShooterEngine.General.AnalyticsEvents.Enums
{
    public enum ETechProblemsId
    {
        FpsLag,
    }
}
