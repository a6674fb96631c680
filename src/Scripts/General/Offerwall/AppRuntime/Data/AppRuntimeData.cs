/*
 * Serialized record of the launch count, the total seconds and whether tracking is on.
 */
namespace ShooterEngine.General.Offerwall.AppRuntime.Data
{
    public class AppRuntimeData
    {
        public int NumberLaunch { get; set; }
        public int TotalTime { get; set; }
        public bool Enable { get; set; } = true;
    }
}
