/*
 * Defines the lobby shop first tab A/B test. After Initialize it reports which lobby window type
 * to open.
 */
using ShooterEngine.GameCore.Lobby.Enums;

namespace ShooterEngine.General.ABTests.Interfaces
{
    public interface IABTestLobbyShopFirstTab
    {
        ELobbyWindowType WindowToOpen { get; }
        
        void Initialize();
    }
}
