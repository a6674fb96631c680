/*
 * Defines the lobby shop one ad lot A/B test, whose only member is Initialize.
 */
namespace ShooterEngine.General.ABTests.Interfaces
{
    public interface IABTestLobbyShopOneAdLot
    {
        void Initialize();
    }
}
