/*
 * Builds the Survival end-of-battle reward from a base battle reward plus kill bonuses. Initialize
 * must run first to load the config rates and subscribe to kill events. Each kill made by the
 * player while the round runs adds a bonus that grows with the time passed. CalculateReward shares
 * the bonus sum by the number of living characters and scales it down.
 */
using System.Collections.Generic;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterEvents.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using ShooterEngine.GameCore.Game.Common.GameRound.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Enums;
using ShooterEngine.GameCore.Game.Common.RewardCalculator.Interfaces;
using ShooterEngine.General.Enums;
using Engine.Extensions.ConfigsProvider.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Survival.RewardCalculator.Implementations
{
    public class RewardCalculatorSurvival : IRewardCalculator
    {
        /// <summary>
        /// Fraction of the shared kill bonus that reaches the final reward.
        /// </summary>
        private const float RewardReduceCoefficient = 0.1f;
        
        private readonly IGameRoundController _gameRoundController;
        private readonly ICharacterEvents _characterEvents;
        private readonly IConfigsProvider<EConfigProperty> _configsProvider;
        private readonly ICharactersStorage _charactersStorage;
        
        private ICharacter _player;
        
        private int _killRate;
        private int _battleReward;
        
        /// <summary>
        /// Running total of kill bonuses; Initialize resets it to zero.
        /// </summary>
        private float _sumKillReward;

        public RewardCalculatorSurvival(
            IGameRoundController gameRoundController, 
            ICharacterEvents characterEvents,
            IConfigsProvider<EConfigProperty> configsProvider,
            ICharactersStorage charactersStorage)
        {
            _gameRoundController = gameRoundController;
            _characterEvents = characterEvents;
            _configsProvider = configsProvider;
            _charactersStorage = charactersStorage;
        }

        public void Initialize(ICharacter player)
        {
            _player = player;
            _characterEvents.OnKill += OnCharacterKill;
            
            _killRate = _configsProvider.GetIntegerValue(EConfigProperty.SurvivalKillRate);
            _battleReward = _configsProvider.GetIntegerValue(EConfigProperty.SurvivalDefaultBattleReward);
            
            _sumKillReward = 0f;

        }

        /// <summary>
        /// Counts only kills by the player of someone else while the round is in progress; suicides
        /// and kills outside the round add nothing.
        /// </summary>
        private void OnCharacterKill(ICharacter killer, ICharacter killed, IEnumerable<ICharacter> assists, EHitType hitType, EWeaponType weaponType, EDamageType damageType)
        {
            if (killer == _player && killed != _player && _gameRoundController.RoundInProgress)
            {
                CalculateRewardForKill();
            }
        }

        /// <summary>
        /// Bonus is the kill rate times the time passed, so with a rate of 2, a kill at time 30
        /// adds 60.
        /// </summary>
        private void CalculateRewardForKill()
        {
            var timePassed = _gameRoundController.GetTimePassed();
            var reward = _killRate * timePassed;
            _sumKillReward += reward;
        }

        /// <summary>
        /// Living characters are counted over all stored characters, with a floor of 1 to avoid
        /// dividing by zero. Example: bonus sum 300, 3 alive and battle reward 50 give 300 / 3 ×
        /// 0.1 + 50 = 60, rounded up with CeilToInt.
        /// </summary>
        public int CalculateReward()
        {
            var alivePlayers = 0;
            foreach (var character in _charactersStorage.GetCharacters())
            {
                if (character.Model.IsLive)
                {
                    alivePlayers++;
                }
            }

            if (alivePlayers == 0)
            {
                alivePlayers = 1;
            }
            var reward = Mathf.CeilToInt(_sumKillReward / alivePlayers * RewardReduceCoefficient + _battleReward);
            return reward;
        }
    }
}
