/*
 * Lists the language values, with English as 0 and Russian as 1.
 */
namespace ShooterEngine.General.SettingsWindow.Enums
{
	public enum ELanguageType
	{
		English = 0,
		Russian = 1,
	}
}
