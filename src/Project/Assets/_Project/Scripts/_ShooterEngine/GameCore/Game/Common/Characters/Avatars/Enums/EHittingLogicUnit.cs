/*
 * Names the hitting logic units. Each primary value carries a LogicUnit attribute, either bare or
 * naming an int, bool, Vector3 or Action type, and the two trailing aliases reuse existing values.
 */
namespace ShooterEngine.GameCore.Game.Common.Characters.Avatars.Enums
{
    #region Usings

    using System;
    using Engine.LBV.Components;
    using UnityEngine;

    #endregion

    public enum EHittingLogicUnit
    {
        [LogicUnit(typeof(int))]
        SetId,

        [LogicUnit(typeof(bool))]
        SetHitColliderState,

        [LogicUnit]
        GetFreePlaceAround,

        [LogicUnit(typeof(Vector3))]
        SetFreePlaceFromView,

        [LogicUnit]
        Hit,

        [LogicUnit(typeof(Action))]
        SetBulletAction,

        [LogicUnit]
        OnEnterDropItemArea,

        [LogicUnit]
        OnLeaveDropItemArea,

        [LogicUnit]
        OnEnterDeathArea,

        [LogicUnit]
        OnLeaveDeathArea,

        [LogicUnit]
        OnTouchGroundFromView,

        /// <summary>
        /// These aliases share values with OnEnterDeathArea and OnLeaveDeathArea, so they compare
        /// equal to them, yet as fields they carry no LogicUnit attribute of their own.
        /// </summary>
        OnEnterInDeathArea = OnEnterDeathArea,
        OnLeaveFromDeathArea = OnLeaveDeathArea,
    }
}
