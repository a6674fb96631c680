/*
 * Landing operations that are initialized with the local player and the survival inventory
 * operations, and can also be updated and disposed.
 */
using System;
using Engine.Extensions.Unity.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;

namespace ShooterEngine.GameCore.Game.Survival.Operations.Implementations
{
    public interface ILandingOperationsSurvival : IUpdatable, IDisposable
    {
        void Initialize(IPlayer localPlayer, IInventoryOperationsSurvival inventoryOperations);
    }
}
