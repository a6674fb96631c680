/*
 * Combines the shared spawn point provider contract with binder-driven logic keyed by
 * ESpawnPointProviderDropItemLogicUnit, adding no members of its own.
 */
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.SpawnPoints.Interfaces;
using ShooterEngine.GameCore.Game.Survival.SpawnPoints.Enums;

namespace ShooterEngine.GameCore.Game.Survival.SpawnPoints.Interfaces
{
    public interface ISpawnPointProviderDropItem : ISpawnPointProvider, ILogic<ESpawnPointProviderDropItemLogicUnit>
    {
    }
}
