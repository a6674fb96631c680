/*
 * Holds one camera controller per camera type and keeps at most one of them running its late
 * update. Controllers are registered with Add. SetCameraController enables the chosen controller,
 * disables the rest, stores the choice and raises the change event.
 */
using System;
using System.Collections.Generic;
using ShooterEngine.GameCore.Game.Common.CameraControllerSwitcher.Enums;
using ShooterEngine.GameCore.Game.Common.CameraControllerSwitcher.Interfaces;

namespace GameCore.Game.Common.CameraControllerSwitcher.Controllers
{
    public class CameraControllerSwitcher : ICameraControllerSwitcher, IDisposable
    {
        public event Action<ECameraControllerType> OnChangeCamera;

        public ECameraControllerType CurrentType { get; private set; }
        private readonly IDictionary<ECameraControllerType, ICameraController> _cameraControllers;

        public CameraControllerSwitcher()
        {
            _cameraControllers = new Dictionary<ECameraControllerType, ICameraController>();
        }

        public void Add(ECameraControllerType controllerType, ICameraController avatarCameraController)
        {
            // A second controller for the same type throws instead of replacing the first.
            if (_cameraControllers.ContainsKey(controllerType))
            {
                throw new Exception("Error. This AvatarCameraController is already exists");
            }
            _cameraControllers.Add(controllerType, avatarCameraController);
        }

        public void SetCameraController(ECameraControllerType cameraControllerType)
        {
            // A type with no registered controller passes this check and leaves every controller
            // disabled.
            if (_cameraControllers.Count == 0)
            {
                throw new Exception("Error. No added AvatarCameraController in _cameraControllers");
            }
            
            foreach (var controller in _cameraControllers)
            {
                controller.Value.SetLateUpdateState(controller.Key == cameraControllerType);
            }

            CurrentType = cameraControllerType;
            // Raised after CurrentType is set, so handlers already read the new type.
            OnChangeCamera?.Invoke(cameraControllerType);
        }

        public void Dispose()
        {
            OnChangeCamera = null;
            // CurrentType keeps its last value after the controllers are cleared.
            _cameraControllers.Clear();
        }
    } 
}
