/*
 * Loads the statistics, then increments or reads an int count for each EStatisticType.
 */
using ShooterEngine.General.GameStatistic.Enums;

namespace ShooterEngine.General.GameStatistic.Interfaces
{
	public interface IGameStatisticStorage
	{
		void Load();
		void Increment(EStatisticType statisticType);
		int Get(EStatisticType statisticType);
	}
}
