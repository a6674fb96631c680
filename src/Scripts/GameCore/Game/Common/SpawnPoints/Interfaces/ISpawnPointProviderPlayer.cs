/*
 * A spawn point provider for players that is also a logic keyed by
 * ESpawnPointProviderPlayerLogicUnit, adding no members of its own.
 */
using ShooterEngine.GameCore.Game.Common.SpawnPoints.Enums;
using Engine.LBV.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.SpawnPoints.Interfaces
{
    public interface ISpawnPointProviderPlayer : ISpawnPointProvider, ILogic<ESpawnPointProviderPlayerLogicUnit>
    {
    }
}
