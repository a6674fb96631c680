/*
 * Every group except Control has the value 1, so those members compare equal to each other.
 */
namespace ShooterEngine.General.ABTests.Enums
{
    public enum EABTestGroup
    {
        Control = 0,
        AlternateLandingAreaTime = 1,
        ShopFirstTab = 1,
        SoftBalance = 1,
        OneAdLot = 1,
        FirstDropItem = 1,
    }
}
