/*
 * Holds one task's progress, linked by TaskId, as plain settable properties; the nullable time
 * stamps stay null until set.
 */
using System;

namespace ShooterEngine.General.DailyTasks.General.Data
{
    public class DailyTaskProgressData
    {
        public DailyTaskProgressData()
        {
        }

        public int Rank { get; set; }
        public int TaskId { get; set; }
        public int Progress { get; set; }
        public int TargetProgress { get; set; }
        public bool FullValueForDone { get; set; }
        public DateTime? CreateTaskTime { get; set; }
        public DateTime? StartTimerTime { get; set; }
    }
}
