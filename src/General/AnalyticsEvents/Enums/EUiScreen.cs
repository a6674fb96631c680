/*
 * UI screens reported to analytics, which has only the main menu.
 */
namespace ShooterEngine.General.AnalyticsEvents.Enums
{
    public enum EUiScreen
    {
        MainMenu,
    }
}
