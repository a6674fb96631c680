/*
 * Turns camera commands for an avatar into binder events keyed by ECameraLogicUnit, leaving the
 * actual camera work to whatever listens on the binder. Each FOV state maps to a field of view and
 * a vertical offset, sent together as one Vector2. GetCameraOffsets raises a request event and
 * returns whatever the listener registered in BinderInitialize last stored. That value is current
 * only if the view answers during InvokeEvent. BinderInitialize must run before any other call.
 */
using System.Collections.Generic;
using ShooterEngine.GameCore.Game.Characters.Bots.TargetLock.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Interfaces;
using ShooterEngine.GameCore.Game.Common.CameraControllerSwitcher.Interfaces;
using Engine.LBV.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.Characters.Avatars.Controllers
{
    public class AvatarCameraController : IAvatarCameraController
    {
        private IBinder<ECameraLogicUnit> _binder;
        private ILockTarget _lockTarget;

        /// <summary>
        /// Written only by the GetCameraOffsetsFromView listener; stays the zero vector until the
        /// view first answers.
        /// </summary>
        private Vector3 _cameraOffsets;
        
        /// <summary>
        /// These keys are the only valid FOV states; SetFovState with any other state throws
        /// KeyNotFoundException.
        /// </summary>
        private readonly IDictionary<ECameraFovState, float> _stateFovValue;
        /// <summary>
        /// Vertical values paired with each FOV: Normal 0, Aiming and Sniper -0.05.
        /// </summary>
        private readonly IDictionary<ECameraFovState, float> _stateYValues;

        public AvatarCameraController()
        {
            _stateFovValue = new Dictionary<ECameraFovState, float>
            {
                {ECameraFovState.Normal, 60},
                {ECameraFovState.Aiming, 35},
                {ECameraFovState.Sniper, 15}
            };
            _stateYValues = new Dictionary<ECameraFovState, float>
            {
                {ECameraFovState.Normal, 0},
                {ECameraFovState.Aiming, -0.05f},
                {ECameraFovState.Sniper, -0.05f}
            };
        }

        public void BinderInitialize(IBinder<ECameraLogicUnit> binder)
        {
            _binder = binder;
            
            // The same logic unit serves as the request raised by GetCameraOffsets and as the
            // channel the view answers on with a Vector3.
            _binder.AddListenerVector3(ECameraLogicUnit.GetCameraOffsetsFromView, x=>
            {
                _cameraOffsets = x;
            });
        }
        
        public void SetAimDirection(Vector2 direction)
        {
            _binder.InvokeEvent(ECameraLogicUnit.SetAimDirection, direction);
        }

        public Vector3 GetCameraOffsets()
        {
            _binder.InvokeEvent(ECameraLogicUnit.GetCameraOffsetsFromView);
            return _cameraOffsets;
        }

        public void SetRotation(Vector3 rotation)
        {
            _binder.InvokeEvent(ECameraLogicUnit.SetRotation, rotation);
        }

        public void SetFovState(ECameraFovState fovState)
        {
            // Sends (FOV, Y) together, for example Aiming gives (35, -0.05) and Sniper gives (15,
            // -0.05).
            _binder.InvokeEvent(ECameraLogicUnit.SetFovParams, new Vector2(_stateFovValue[fovState], _stateYValues[fovState]));
        }

        public void SetCameraParent(Transform cameraParent)
        {
            _binder.InvokeEvent(ECameraLogicUnit.SetCameraParent, cameraParent);
        }

        public void SetCameraOffsets(Vector3 offsets)
        {
            _binder.InvokeEvent(ECameraLogicUnit.SetCameraOffsets, offsets);
        }

        public void SetCameraAngleClamp(Vector2 angleClamp)
        {
            _binder.InvokeEvent(ECameraLogicUnit.SetCameraAngleClamp, angleClamp);
        }

        public void SetNearCamera(float nearCamera)
        {
            _binder.InvokeEvent(ECameraLogicUnit.SetNearCamera, nearCamera);
        }

        public void SetLockTarget(ILockTarget lockTarget)
        {
            this._lockTarget = lockTarget;
        }

        public void SetLateUpdateState(bool state)
        {
            _binder.InvokeEvent(ECameraLogicUnit.SetLateUpdateState, state);
        }

        public void ShotUp()
        {
            _binder.InvokeEvent(ECameraLogicUnit.ShotUp);
        }
    } 
}
