namespace ShooterEngine.General.AnalyticsEvents.Interfaces
{
	
}
