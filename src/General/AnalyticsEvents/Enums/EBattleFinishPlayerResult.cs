/*
 * Player result reported when a battle finishes: win, lose or no result.
 */
namespace ShooterEngine.General.AnalyticsEvents.Enums
{
    public enum EBattleFinishPlayerResult
    {
        Win,
        Lose,
        NoResult
    }
}
