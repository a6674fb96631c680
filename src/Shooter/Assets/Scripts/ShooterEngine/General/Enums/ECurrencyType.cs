/*
 * Lists the currency kinds with explicit values 0 to 4; IDailyTaskSkipMessage.Show takes two of
 * them.
 */
namespace ShooterEngine.General.Enums
{
	public enum ECurrencyType
	{
		Soft = 0,
		Hard = 1,
		IAP = 2,
		Ad = 3,
		Danger = 4,
	}
}
