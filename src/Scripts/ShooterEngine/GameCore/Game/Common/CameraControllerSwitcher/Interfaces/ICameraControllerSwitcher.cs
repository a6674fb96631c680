/*
 * Holds camera controllers registered per ECameraControllerType, selects one with
 * SetCameraController, exposes the active type as CurrentType and declares OnChangeCamera for
 * change notices.
 */
using System;
using ShooterEngine.GameCore.Game.Common.CameraControllerSwitcher.Enums;

namespace ShooterEngine.GameCore.Game.Common.CameraControllerSwitcher.Interfaces
{
    public interface ICameraControllerSwitcher
    {
        event Action<ECameraControllerType> OnChangeCamera;

        ECameraControllerType CurrentType { get; }

        void Add(ECameraControllerType controllerType, ICameraController cameraController);
        void SetCameraController(ECameraControllerType cameraControllerType);
    }
}
