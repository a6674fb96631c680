/*
 * Inventory actions for a local player: opening and collecting drop items and attempting to use an
 * aid kit, with update and dispose support.
 */
using System;
using Engine.Extensions.Unity.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;

namespace ShooterEngine.GameCore.Game.Survival.Operations.Implementations
{
    public interface IInventoryOperationsSurvival : IDisposable, IUpdatable
    {
        void Initialize(IPlayer localPlayer);
        void OpenAndCollectDropItems();
        void TryToUseAidKit();
    }
}
