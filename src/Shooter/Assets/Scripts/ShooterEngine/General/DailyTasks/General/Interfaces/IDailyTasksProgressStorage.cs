/*
 * Returns progress records as a whole or by rank, adds progress by task type with an amount that
 * defaults to 1, and replaces a record through SetDailyTaskProgressData. Initialization and
 * SaveTasks are separate calls.
 */
using System.Collections.Generic;
using ShooterEngine.General.DailyTasks.General.Data;
using ShooterEngine.General.DailyTasks.General.Enums;

namespace ShooterEngine.General.DailyTasks.General.Interfaces
{
	public interface IDailyTasksProgressStorage
	{
		void Initialization();
		IEnumerable<DailyTaskProgressData> GetDailyTaskProgressDatas();
		DailyTaskProgressData GetDailyTaskProgressDataByRank(int rank);
		void AddProgress(EDailyTasksType taskType, int value = 1);
		void SetDailyTaskProgressData(DailyTaskProgressData progressData);
		void SaveTasks();
	}
}
