/*
 * Names the camera logic units. Each value carries a LogicUnit attribute naming one type (Vector2,
 * Vector3, Transform, float or bool), except ShotUp, whose attribute names none.
 */
namespace ShooterEngine.GameCore.Game.Common.Characters.Avatars.Enums
{
    #region Usings

    using Engine.LBV.Components;
    using UnityEngine;

    #endregion

    public enum ECameraLogicUnit
    {
        [LogicUnit(typeof(Vector2))]
        SetAimDirection,

        [LogicUnit(typeof(Vector3))]
        SetRotation,

        [LogicUnit(typeof(Vector2))]
        SetFovParams,

        [LogicUnit(typeof(Transform))]
        SetCameraParent,

        [LogicUnit(typeof(Vector3))]
        SetCameraOffsets,

        [LogicUnit(typeof(Vector2))]
        SetCameraAngleClamp,

        [LogicUnit(typeof(float))]
        SetNearCamera,

        [LogicUnit(typeof(bool))]
        SetLateUpdateState,

        /// <summary>
        /// ShotUp is the only unit here whose LogicUnit attribute has no type argument.
        /// </summary>
        [LogicUnit]
        ShotUp,

        [LogicUnit(typeof(Vector3))]
        GetCameraOffsetsFromView,
    }
}
