/*
 * Declares a counter of living characters that is updated each frame. It holds the current alive
 * count and a settable maximum, has an Initialize step, and can list the living characters.
 */
using System.Collections.Generic;
using Engine.Extensions.Unity.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;

namespace ShooterEngine.GameCore.Game.Survival.AliveCounterBehavior.Interfaces
{
    public interface IAliveCounterBehavior : IUpdatable
    {
        int CurrentAlive { get; }
        int MaxCharactersCount { get; }

        void Initialize();
        void SetMaxCharactersCount(int maxCharactersCount);

        IEnumerable<ICharacter> GetAliveCharacters();
    }
}
