/*
 * Lists avatar animation commands. Each LogicUnit attribute names the payload type that command
 * carries, and OnWeaponChange carries none.
 */
namespace ShooterEngine.GameCore.Game.Common.Characters.Avatars.Enums
{
    #region Usings

    using System.Collections.Generic;
    using Engine.LBV.Components;
    using UnityEngine;

    #endregion

    public enum EAvatarAnimationLogicUnit
    {
        [LogicUnit(typeof(EAnimationType))]
        PlayAnimation,

        [LogicUnit(typeof(KeyValuePair<EAnimationType, bool>))]
        SetAnimationState,

        [LogicUnit(typeof(Vector2))]
        SetMoveDirection,

        [LogicUnit(typeof(Vector3))]
        SetLookPoint,

        [LogicUnit]
        OnWeaponChange,
    }
}
