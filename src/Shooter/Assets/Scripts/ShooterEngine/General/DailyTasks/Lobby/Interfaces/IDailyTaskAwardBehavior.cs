/*
 * Award receives both the static data of a daily task and its progress record.
 */
using ShooterEngine.General.DailyTasks.General.Data;

namespace ShooterEngine.General.DailyTasks.Lobby.Interfaces
{
	public interface IDailyTaskAwardBehavior
	{
		void Award
		(
			DailyTaskData dailyTaskData,
			DailyTaskProgressData dailyTaskProgressData
		);
	}
}
