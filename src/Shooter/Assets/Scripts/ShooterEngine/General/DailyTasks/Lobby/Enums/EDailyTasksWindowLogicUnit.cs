/*
 * Has a single logic unit, AttachObject = 0, which is the ILogic type argument of
 * IDailyTasksWindowController.
 */
namespace ShooterEngine.General.DailyTasks.Lobby.Enums
{
	public enum EDailyTasksWindowLogicUnit
	{
		AttachObject = 0,
	}
}
