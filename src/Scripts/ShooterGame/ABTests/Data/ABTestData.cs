/*
 * Plain A/B test record with id, name, enabled flag and default group.
 */
namespace ShooterEngine.General.ABTests.Data
{
    public class ABTestData
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool Enabled { get; set; }
        public int DefaultGroup { get; set; }
    }
}
