/*
 * Loads stored A/B test groups and returns a test's group, creating a new one when needed.
 */
using ShooterEngine.General.ABTests.Enums;

namespace ShooterEngine.General.ABTests.Interfaces
{
    public interface IABTestsGroupsStorage
    {
        void Load();
        int GetGroupOrCreateNew(EABTestType testType);
    }
}
