using ShooterEngine.GameCore.Lobby.CurrencyShop.Views;
using ShooterEngine.GameCore.Lobby.Leagues.RankWindow.View;
using ShooterEngine.GameCore.Lobby.LobbyWindows.Views;
using ShooterEngine.GameCore.Lobby.MainMenu.Views;
using ShooterEngine.GameCore.Lobby.MapSelector.Views;
using ShooterEngine.GameCore.Lobby.PlayerInfo.Views;
using ShooterEngine.GameCore.Lobby.PurchaseInProgress.Views;
using ShooterEngine.GameCore.Lobby.RoomCreator.Views;
using ShooterEngine.GameCore.Lobby.RoomSelector.Views;
using ShooterEngine.GameCore.Lobby.SearchGame.Views;
using ShooterEngine.GameCore.Lobby.SelectMode.Views;
using ShooterEngine.GameCore.Lobby.Shop.Bank.Views;
using ShooterEngine.GameCore.Lobby.Shop.Skins.Views;
using ShooterEngine.General.MessageBox.Views;
using ShooterEngine.General.SettingsWindow.Views;
using UnityEngine;

namespace Infrastructures.MonoBehaviorStorages
{
    public class LobbyMonoBehaviorStorage : MonoBehaviour
    {
        public MainMenuView MainMenuView;
        public LobbyWindowsView LobbyWindowsView;
        public LobbyPlayerInfoView LobbyPlayerInfoView;
        public DrawBalanceView DrawBalanceView;
        public SelectModeView SelectModeView;
        public SerachGameView SerachGameView;
        public RoomSelectorControllerView RoomSelectorControllerView;
        public RoomCreatorControllerView RoomCreatorControllerView;
        public MapSelectorControllerView MapSelectorControllerView;
        public SettingsGeneralView SettingsGeneralView;
        public SettingsControlsView SettingsControlsView;
        public SettingsLanguageView SettingsLanguageView;
        public SettingsServerView SettingsServerView;
        public MessageBoxControllerView MessageBoxControllerView;
        public ShopBankView ShopBankView;
        public ShopSkinsView ShopSkinsView;
        public PurchaseInProgressView PurchaseInProgressView;
        public RankWindowView RankWindowView;
    }
}
