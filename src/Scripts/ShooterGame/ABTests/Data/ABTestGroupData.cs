/*
 * Plain data holder that pairs an identifier with a group value.
 */
namespace ShooterEngine.General.ABTests.Data
{
    public class ABTestGroupData
    {
        public int Id { get; set; }
        public int GroupValue { get; set; }
    }
}
