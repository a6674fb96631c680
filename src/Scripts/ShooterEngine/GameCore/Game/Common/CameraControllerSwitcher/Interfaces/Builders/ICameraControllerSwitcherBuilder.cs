using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.CameraControllerSwitcher.Interfaces.Builders
{
    public interface ICameraControllerSwitcherBuilder
    {
        ICameraControllerSwitcher BuildCameraControllerSwitcher(GameObject playerView);
    }
}
