/*
 * Computes the deathmatch reward as kill rate times the player's kills plus a fixed battle reward.
 * Both values are read from config in Initialize, which must run before CalculateReward. For
 * example, a rate of 10, 4 kills and a base of 50 gives 90. Later config changes take effect only
 * after another Initialize call.
 */
using Engine.Extensions.ConfigsProvider.Interfaces;
using ShooterEngine.General.Enums;
using ShooterEngine.GameCore.Game.Common.RewardCalculator.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;

namespace ShooterEngine.GameCore.Game.Deathmatch.RewardCalculator.Implementations
{
    public class RewardCalculatorDeathmatch : IRewardCalculator
    {
        private readonly IConfigsProvider<EConfigProperty> _configsProvider;

        private ICharacter _player;

        private int _killRate;

        private int _battleReward;

        public RewardCalculatorDeathmatch(IConfigsProvider<EConfigProperty> configsProvider)
        {
            _configsProvider = configsProvider;
        }

        public void Initialize(ICharacter player)
        {
            _player = player;
            _killRate = _configsProvider.GetIntegerValue(EConfigProperty.DeathmatchKillRate);
            _battleReward = _configsProvider.GetIntegerValue(EConfigProperty.DeathmatchDefaultBattleReward);
        }

        public int CalculateReward()
        {
            int reward = _killRate * _player.StatisticContainer.Kills + _battleReward;
            return reward;
        }
    }
}
