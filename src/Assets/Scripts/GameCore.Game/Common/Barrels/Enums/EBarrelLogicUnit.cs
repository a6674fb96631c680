/*
 * Lists the messages passed between barrel logic and BarrelView, with fixed numeric values. Each
 * LogicUnit attribute names the payload type, and the units with a bare attribute are sent by
 * BarrelView without a payload.
 */
namespace ShooterEngine.GameCore.Game.Common.Barrels.Enums
{
    #region Usings
    using Engine.LBV.Components;
    using ShooterEngine.GameCore.Game.Common.Inventory.Bullets.Interfaces;
    using UnityEngine;
    #endregion

    public enum EBarrelLogicUnit
    {
        [LogicUnit(typeof(Vector3))]
        SetPosition = 0,

        [LogicUnit(typeof(IBullet))]
        Hit = 1,

        [LogicUnit]
        Explode = 2,

        [LogicUnit]
        Despawn = 3,

        [LogicUnit]
        DespawnFromView = 4,
    }
}
