/*
 * Holds one daily task's settings as plain settable properties with no logic: identifiers, a
 * value, reward and skip amounts each paired with a currency type, and the skip wait in minutes.
 */
using ShooterEngine.General.DailyTasks.General.Enums;
using ShooterEngine.General.Enums;

namespace ShooterEngine.General.DailyTasks.General.Data
{
    public class DailyTaskData
    {
        public DailyTaskData()
        {
        }

        public int Id { get; set; }
        public int Rank { get; set; }
        public int RewardValue { get; set; }
        public int SkipCost { get; set; }
        public int SkipTimeMinutes { get; set; }
        public int Value { get; set; }
        public bool Enabled { get; set; }
        public bool FullValueForDone { get; set; }
        public ECurrencyType RewardType { get; set; }
        public ECurrencyType SkipType { get; set; }
        public EDailyTasksType TaskType { get; set; }
    }
}
