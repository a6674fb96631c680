/*
 * Tab kinds in the game UI, explicitly numbered 0 to 2.
 */
namespace ShooterEngine.GameCore.Game.Common.Enums
{
    public enum EGameTabType
    {
        PlayersTableTab = 0,

        BotManagerUiTab = 1,

        NetworkStatsTab = 2,
    }
}
