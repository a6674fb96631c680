using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.CameraControllerSwitcher.Interfaces.Builders
{
    public interface ICameraControllerSwitcherBuilder
    {
        void Initialize(IPlayer player);

        ICameraControllerSwitcher BuildCameraControllerSwitcher(GameObject playerView);
    }
}
