/*
 * Analytics map identifier for a battle finish event, which has only GameOne.
 */
namespace ShooterEngine.General.AnalyticsEvents.Enums
{
    public enum EBattleFinishMap
    {
        GameOne
    }
}
