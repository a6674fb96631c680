/*
 * Declares an avatar's camera as a general camera controller, a logic keyed by ECameraLogicUnit
 * and an IHaveLockTarget at once.
 */
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Characters.Bots.TargetLock.Interfaces;
using ShooterEngine.GameCore.Game.Common.CameraControllerSwitcher.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Enums;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Characters.Avatars.Interfaces
{
    public interface IAvatarCameraController : ICameraController, ILogic<ECameraLogicUnit>, IHaveLockTarget
    {
        /// <summary>
        /// These direct calls mirror ECameraLogicUnit members, though SetFovState takes an
        /// ECameraFovState rather than the Vector2 that SetFovParams names.
        /// </summary>
        void SetAimDirection(Vector2 direction);
        void SetFovState(ECameraFovState fovState);
        void SetCameraOffsets(Vector3 offsets);
        void ShotUp();
    }
}
