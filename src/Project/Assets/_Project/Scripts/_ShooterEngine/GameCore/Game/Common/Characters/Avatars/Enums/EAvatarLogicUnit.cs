/*
 * Lists avatar logic commands, each tagged through its LogicUnit attribute with a payload type.
 * The payloads range from Vector3 positions and Vector2 directions to bool and float values and an
 * AudioSource.
 */
namespace ShooterEngine.GameCore.Game.Common.Characters.Avatars.Enums
{
    #region Usings

    using Engine.LBV.Components;
    using UnityEngine;

    #endregion

    public enum EAvatarLogicUnit
    {
        [LogicUnit(typeof(Vector3))]
        SetPosition,

        [LogicUnit(typeof(Vector3))]
        SetRotation,

        [LogicUnit(typeof(Vector2))]
        SetMoveAxisDirection,

        [LogicUnit(typeof(Vector2))]
        SetAimDirection,

        [LogicUnit(typeof(bool))]
        SetMoveUpdateState,

        [LogicUnit(typeof(float))]
        TryJump,

        [LogicUnit(typeof(bool))]
        SetVisible,

        [LogicUnit(typeof(float))]
        SetFlashing,

        [LogicUnit(typeof(bool))]
        SetCollisionState,

        [LogicUnit(typeof(AudioSource))]
        SetAudioSource,

        [LogicUnit(typeof(Vector3))]
        LookAtPosition,

        [LogicUnit(typeof(bool))]
        Jumped,

        /// <summary>
        /// SetPosition, SetPositionFromView, LookAtPosition and SetLookPoint all carry a Vector3.
        /// The enum member, not the payload type, is what tells them apart.
        /// </summary>
        [LogicUnit(typeof(Vector3))]
        SetPositionFromView,

        [LogicUnit(typeof(Vector3))]
        SetVelocity,

        [LogicUnit(typeof(Vector3))]
        SetLookPoint,
    }
}
