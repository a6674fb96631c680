/*
 * Identifies A/B tests by explicit numeric codes, so reordering the members does not change their
 * values. AllTests is 0.
 */
namespace ShooterEngine.General.ABTests.Enums
{
    public enum EABTestType
    {
        AllTests = 0,
        LandingAreaTimeTest = 2,
        LobbyShopFirstTabTest = 3,
        LobbyShopFirstLotsTest = 4, 
        LobbyShopOneAdLotTest = 5, 
        FirstDropItemGoodWeaponTest = 6,
    }
}
