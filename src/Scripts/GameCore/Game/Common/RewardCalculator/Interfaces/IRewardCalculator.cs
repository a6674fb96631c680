/*
 * Declares a reward computation bound to a character, returning the reward as an int.
 */
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.RewardCalculator.Interfaces
{
    public interface IRewardCalculator
    {
        void Initialize(ICharacter player);
        int CalculateReward();
    }
}
