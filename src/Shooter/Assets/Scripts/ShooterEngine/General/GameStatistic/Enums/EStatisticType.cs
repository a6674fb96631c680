/*
 * Lists the statistic kinds, explicitly 0 to 4, used as keys by IGameStatisticStorage's Increment
 * and Get.
 */
namespace ShooterEngine.General.GameStatistic.Enums
{
	public enum EStatisticType
	{
		GameStart = 0,
		GameWin = 1,
		GameLose = 2,
		AdsWatch = 3,
		PurchaseIAP = 4,
	}
}
