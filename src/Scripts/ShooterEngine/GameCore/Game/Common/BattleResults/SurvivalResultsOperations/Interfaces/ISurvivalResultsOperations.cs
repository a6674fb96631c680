/*
 * Survival results operations, initialized with the local player and disposed by the survival mode
 * state.
 */
using System;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.BattleResults.SurvivalResultsOperations.Interfaces
{
    public interface ISurvivalResultsOperations : IDisposable
    {
        void Initialize(IPlayer localPlayer);
    }
}
