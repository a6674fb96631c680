/*
 * Defines the lobby shop first lots A/B test, whose only member is Initialize.
 */
namespace ShooterEngine.General.ABTests.Interfaces
{
    public interface IABTestLobbyShopFirstLots
    {
        void Initialize();
    }
}
