/*
 * Defines the landing area time A/B test, which is initialized and then reports its group id.
 */
namespace ShooterEngine.General.ABTests.Interfaces
{
    public interface IABTestLandingAreaTime
    {
        int GroupId { get; }
        void Initialize();
    }
}
