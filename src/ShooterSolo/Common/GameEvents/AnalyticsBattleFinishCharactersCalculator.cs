/*
 * Samples the character storage once per second of in-round time and pushes the bot and player
 * counts into the battle-finish analytics controller. Initialize must run before CustomUpdate,
 * which the owner calls each frame; Dispose stops further sampling.
 */
using System;
using Engine.Extensions.Unity.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using ShooterEngine.General.AnalyticsEvents.Interfaces;

namespace ShooterEngine.General.AnalyticsEvents.Implementations
{
    public class AnalyticsBattleFinishCharactersCalculator : IAnalyticsBattleFinishCharactersCalculator
    {
        private const float TimerUpdateValue = 1f;
        
        private readonly ICharactersStorage _charactersStorage;

        private IAnalyticsBattleFinishController _analyticsBattleFinishController;
        private Func<bool> _roundInProgressFunc;
        /// <summary>
        /// Null before Initialize and after Dispose; while null, the subtraction stays null and the
        /// comparison is false, so nothing is sent.
        /// </summary>
        private float? _timer;

        public AnalyticsBattleFinishCharactersCalculator(ICharactersStorage charactersStorage)
        {
            _charactersStorage = charactersStorage;
        }

        public void Initialize(IAnalyticsBattleFinishController analyticsBattleFinishController,
            Func<bool> roundInProgressFunc)
        {
            _analyticsBattleFinishController = analyticsBattleFinishController;
            _roundInProgressFunc = roundInProgressFunc;
            _timer = TimerUpdateValue;
        }
        
        public void CustomUpdate(float deltaTime)
        {
            // Time spent outside a round does not count down the timer.
            if (!_roundInProgressFunc.Invoke())
            {
                return;
            }
            
            _timer -= deltaTime;
            
            if (_timer <= 0)
            {
                // Restarts at a full second and drops any overshoot: with 0.4 s frames the timer
                // goes 1, 0.6, 0.2, -0.2, so it fires on the third update.
                _timer = TimerUpdateValue;

                var playersCount = _charactersStorage.PlayersCount;
                // Bots are all stored characters that are not players; the controller clamps a
                // negative result to zero.
                var botsCount = _charactersStorage.CharactersCount - playersCount;
                
                _analyticsBattleFinishController.SetBalance(botsCount, playersCount);
            }
        }

        public void Dispose()
        {
            _timer = null;
        }
    }
}
