/*
 * Lists the skip message logic units with explicit values 0 to 3; IDailyTaskSkipMessage is an
 * ILogic over this enum.
 */
namespace ShooterEngine.General.DailyTasks.Lobby.Enums
{
	public enum EDailyTaskSkipMessageLogicUnit
	{
		Show = 0,
		Close = 1,
		ButtonApplyPress = 2,
		ButtonCancelPress = 3,
	}
}
