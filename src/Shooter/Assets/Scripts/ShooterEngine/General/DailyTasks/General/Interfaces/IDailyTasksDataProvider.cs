/*
 * Loads daily task definitions from a JSON path, then returns all of them, those for a rank, one
 * random task for a rank, or one task by id.
 */
using System.Collections.Generic;
using ShooterEngine.General.DailyTasks.General.Data;

namespace ShooterEngine.General.DailyTasks.General.Interfaces
{
	public interface IDailyTasksDataProvider
	{
		void LoadData(string jsonPath);
		IEnumerable<DailyTaskData> GetAllDailyTasks();
		IEnumerable<DailyTaskData> GetDailyTasksByRank(int rank);
		DailyTaskData GetRandomDailyTaskByRank(int rank);
		DailyTaskData GetDailyTaskById(int id);
	}
}
