/*
 * Analytics source for a bank opening, which currently has only MainScreen.
 */
namespace ShooterEngine.General.AnalyticsEvents.Enums
{
    public enum EBankOpenSource
    {
        MainScreen
    }
}
