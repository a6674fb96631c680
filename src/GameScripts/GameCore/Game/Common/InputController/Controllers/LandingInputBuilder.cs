/*
 * Sets up input for the airplane landing phase. It clears every subscription on the shared input
 * controller, then routes the aim axis to the airplane camera and the Escape button to the general
 * settings window. After this only those two events have subscribers, so other presses and the
 * move axis reach no callback.
 */
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using ShooterEngine.GameCore.Game.Common.Enums;
using ShooterEngine.GameCore.Game.Common.InputController.Enums;
using ShooterEngine.GameCore.Game.Common.InputController.Interfaces;
using ShooterEngine.GameCore.Game.Survival.Landing.Airplane.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.InputController.Controllers
{
    public class LandingInputBuilder : IInputBuilder
    {
        private readonly IInputController _inputController;
        private readonly IAirplaneController _airplaneController;
        private readonly Engine.Extensions.WindowFSM.Interfaces.IWindowFSM<EGameWindowType> _windowFsm;

        public LandingInputBuilder(IInputController inputController, IAirplaneController airplaneController, Engine.Extensions.WindowFSM.Interfaces.IWindowFSM<EGameWindowType> windowFsm)
        {
            _inputController = inputController;
            _airplaneController = airplaneController;
            _windowFsm = windowFsm;
        }
        
        public void BuildLocalPlayerInput(IPlayer player)
        {
            // Clearing first removes bindings left by any earlier builder, including lock-state
            // subscribers.
            _inputController.UnSubscribeAll();
            
            // Aim values arrive already multiplied by the controller's sensitivity.
            _inputController.SubscribeAxis(EInputEvents.AimAxis, _airplaneController.AirplaneCameraController.SetAimDirection);
            
            _inputController.SubscribeButtons(EInputEvents.EscButton, () =>
            {
                _windowFsm.Advance(EGameWindowType.SettingsGeneral);
            });
        }

        public void Dispose()
        {
        }
    }
}
