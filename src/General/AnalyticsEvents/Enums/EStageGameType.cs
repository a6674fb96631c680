/*
 * Game stages reported to analytics, in order from load through flight and landing to game finish.
 */
namespace ShooterEngine.General.AnalyticsEvents.Enums
{
    public enum EStageGameType
    {
        Load,
        Airport,
        Flight,
        Landing,
        Game,
        GameFinish
    }
}
