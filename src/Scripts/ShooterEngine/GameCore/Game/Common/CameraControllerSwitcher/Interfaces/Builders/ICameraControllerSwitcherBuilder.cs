/*
 * Takes a player through Initialize and builds camera controller switchers for a player view,
 * either alone or together with an airplane controller.
 */
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using ShooterEngine.GameCore.Game.Survival.Landing.Airplane.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.CameraControllerSwitcher.Interfaces.Builders
{
    public interface ICameraControllerSwitcherBuilder
    {
        void Initialize(IPlayer player);

        ICameraControllerSwitcher BuildCameraControllerSwitcher(GameObject playerView);

        ICameraControllerSwitcher BuildCameraControllerSwitcher(IAirplaneController airplaneController, GameObject playerView);
    }
}
