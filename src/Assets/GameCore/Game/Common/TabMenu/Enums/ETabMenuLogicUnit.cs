/*
 * Logic unit keys for the tab menu: opening tabs and tab changes.
 */
namespace ShooterEngine.GameCore.Game.Common.TabMenu.Enums
{
    public enum ETabMenuLogicUnit
    {
        OpenTab,
        OnChangeTab
    }
}
