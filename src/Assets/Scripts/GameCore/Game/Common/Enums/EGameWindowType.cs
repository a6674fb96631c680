/*
 * Window kinds in the game, explicitly numbered 0 to 7, with NothingWindow at 6.
 */
namespace ShooterEngine.GameCore.Game.Common.Enums
{
    public enum EGameWindowType
    {
        PlayersTableWindow = 0,

        InventoryWindow = 1,

        BattleResultsWindow = 2,

        TakeBackpackWindow = 3,

        SettingsGeneral = 4,

        SettingsControls = 5,

        NothingWindow = 6,

        FullScreenMap = 7,
    }
}
