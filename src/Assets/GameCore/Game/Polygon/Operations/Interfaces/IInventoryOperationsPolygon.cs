/*
 * Declares disposable, updatable inventory operations for Polygon. They are initialized with the
 * local IPlayer and can open and collect drop items.
 */
using System;
using Engine.Extensions.Unity.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;

namespace ShooterEngine.GameCore.Game.Polygon.Operations.Interfaces
{
    public interface IInventoryOperationsPolygon : IDisposable, IUpdatable
    {
        void Initialize(IPlayer localPlayer);
        void OpenAndCollectDropItems();
    }
}
