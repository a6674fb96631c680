/*
 * Refreshes tab-menu contents when the player switches tabs. Build registers one callback with the
 * tab controller. That callback updates the bot count on the bot manager tab, or refreshes the
 * players table on the players tab.
 */
using ShooterEngine.GameCore.Game.Common.EntitiesBuilders.Interfaces;
using ShooterEngine.GameCore.Game.Common.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.BotManagerUi.Interfaces;
using ShooterEngine.GameCore.Game.Common.PlayersTable.Interfaces;
using ShooterEngine.GameCore.Game.Common.TabMenu.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.EntitiesBuilders.Builders
{
    public class TabMenuBuilder : ITabMenuBuilder
    {
        private readonly ITabMenuController _tabMenuController;
        private readonly IBotManagerUi _botManagerUi;
        private readonly IPlayersTableController _playersTable;

        public TabMenuBuilder(ITabMenuController tabMenuController, IBotManagerUi botManagerUi, IPlayersTableController playersTable)
        {
            _tabMenuController = tabMenuController;
            _botManagerUi = botManagerUi;
            _playersTable = playersTable;
        }

        public void Build()
        {
            // Only these two tab types trigger work; switching to any other tab does nothing.
            // Content is refreshed at the moment of switching, so each tab shows data as of when
            // it was opened.
            _tabMenuController.SubscribeOnChangeTab(windowType =>
            {
                if (windowType == EGameTabType.BotManagerUiTab)
                {
                    _botManagerUi.UpdateNumberOfBots();
                }
                else if (windowType == EGameTabType.PlayersTableTab)
                {
                    _playersTable.UpdatePlayersTable();
                }
            });
        }
    }
}
