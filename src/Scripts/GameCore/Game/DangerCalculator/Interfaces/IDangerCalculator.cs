/*
 * Declares a disposable danger measure bound to the local player, giving internal and public
 * values as ints.
 */
using System;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
namespace ShooterEngine.GameCore.Game.DangerCalculator.Interfaces
{
    public interface IDangerCalculator : IDisposable
    {
        void Initialize(ICharacter localPlayer);
        int GetInternalDanger();
        int GetPublicDanger();
    }
}
