/*
 * Wires the battle-results screen to offerwall and rewarded-ad state, and records the match
 * outcome in game statistics. Build hooks the controller's open event. Each open registers an
 * offerwall result callback that decides whether the double-reward button is enabled, then bumps
 * the win or lose counter. Dispose removes the open-event handler.
 */
using System;
using Engine.PluginWrappers.Advertisings.Interfaces;
using ShooterEngine.GameCore.Game.Common.EntitiesBuilders.Interfaces;
using ShooterEngine.GameCore.Game.Common.BattleResults.Interfaces;
using ShooterEngine.General.Offerwall.Common.Interfaces;
using ShooterEngine.General.GameStatistic.Enums;
using ShooterEngine.General.GameStatistic.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.EntitiesBuilders.Builders
{
    public class BattleResultsBuilder : IBattleResultsBuilder, IDisposable
    {
        private readonly IBattleResultsController _battleResultsController;
        private readonly IOfferwallController _offerwallController;
        private readonly IAds _adsController;
        private readonly IGameStatisticStorage _gameStatistics;

        public BattleResultsBuilder(IBattleResultsController battleResultsController
            , IOfferwallController offerwallController
            , IAds adsController
            , IGameStatisticStorage gameStatistics)
        {
            _battleResultsController = battleResultsController;
            _offerwallController = offerwallController;
            _adsController = adsController;
            _gameStatistics = gameStatistics;
        }

        public void Build()
        {
            _battleResultsController.OnOpen += OnBattleResultsOpen;
        }
        
        /// <summary>
        /// The lambda is handed to the offerwall controller, which decides when it runs. The
        /// statistics increment below does not wait for it.
        /// </summary>
        private void OnBattleResultsOpen(bool isWinner)
        {
            _offerwallController.SubscribeOfferwallResultState(result =>
            {
                // A true offerwall result disables the double-reward button outright. Otherwise
                // the button is enabled only if a rewarded ad is ready when the callback runs; for
                // example, result false with IsReadyRewarded false leaves it disabled.
                if (result)
                {
                    _battleResultsController.SetDoubleRewardButtonState(false);
                }
                else
                {
                    _battleResultsController.SetDoubleRewardButtonState(_adsController.IsReadyRewarded);
                }
            });
            
            
            // Each call raises exactly one counter: GameWin when isWinner is true, GameLose
            // otherwise.
            _gameStatistics.Increment(isWinner ? EStatisticType.GameWin : EStatisticType.GameLose);
        }
        
        /// <summary>
        /// After this, later opens of the results screen neither register offerwall callbacks nor
        /// count results.
        /// </summary>
        public void Dispose()
        {
            _battleResultsController.OnOpen -= OnBattleResultsOpen;
        }
    }
}
