/*
 * A camera controller that takes a parent transform, a near-camera value and a late-update toggle.
 */
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.CameraControllerSwitcher.Interfaces
{
    public interface ICameraController
    {
        void SetCameraParent(Transform cameraParent);
        void SetNearCamera(float nearCamera);
        void SetLateUpdateState(bool state);
    }
}
