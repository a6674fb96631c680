/*
 * Reason reported when a battle finishes: disconnect, leave, close game or normal.
 */
namespace ShooterEngine.General.AnalyticsEvents.Enums
{
    public enum EBattleFinishReason
    {
        Disconnect,
        Leave,
        CloseGame,
        Normal,
    }
}
