/*
 * Declares how an avatar is driven: move and aim input as 2D axes, a jump with a completion
 * callback, and a set rotation and direction calibration value. It also covers collision and
 * visibility toggles and a timed flashing, and the avatar is both IHaveLockTarget and disposable.
 */
using System;
using ShooterEngine.GameCore.Game.Characters.Bots.TargetLock.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Characters.Avatars.Interfaces
{
    public interface IAvatarController : IHaveLockTarget, IDisposable
    {
        void Jump(Action onJumped);
        void SetDirectionCalibrationValue(float value);
        void InputMoveAxis(Vector2 direction);
        void InputAimAxis(Vector2 direction);
        void SetRotation(Vector3 rotation);
        void SetCollisionState(bool collisionState);
        void SetVisible(bool state);
        void SetFlashing(float flashingTime);
    }
}
