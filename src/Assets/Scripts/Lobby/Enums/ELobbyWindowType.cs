/*
 * Identifies lobby windows: the main menu, game search, room creation and selection, shop pages,
 * purchase progress, awards, rank and the settings tabs.
 */
namespace ShooterEngine.GameCore.Lobby.Enums
{
    public enum ELobbyWindowType
    {
        MainMenu,
        SearchGame,
        RoomCreatorWindow,
        RoomSelectorWindow,
        ShopBank,
        ShopSkins,
        General,
        SelectMode,
        PurchaseInProgress,
        ItemAwardWindow,
        RankWindow,
        SettingsGeneral,
        SettingsServer,
        SettingsLanguage,
        SettingsControlls
    }
}
