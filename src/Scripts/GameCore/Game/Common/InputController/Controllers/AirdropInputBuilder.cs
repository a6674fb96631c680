/*
 * Wires the local player's input: it clears every existing input subscription, routes the movement
 * and aim axes to the player's avatar and camera controllers, and makes the Escape button advance
 * the window state machine to the general settings window.
 */
using System;
using Engine.Extensions.WindowFSM.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using ShooterEngine.GameCore.Game.Common.Enums;
using ShooterEngine.GameCore.Game.Common.InputController.Enums;
using ShooterEngine.GameCore.Game.Common.InputController.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.InputController.Controllers
{
    public class AirdropInputBuilder : IInputBuilder, IDisposable
    {
        private readonly IInputController _inputController;
        private readonly IWindowFSM<EGameWindowType> _windowFsm;

        public AirdropInputBuilder(IInputController inputController, IWindowFSM<EGameWindowType> windowFsm)
        {
            _inputController = inputController;
            _windowFsm = windowFsm;
        }
        
        public void BuildLocalPlayerInput(IPlayer player)
        {
            // Clearing first keeps handlers from an earlier call or another builder from staying
            // active alongside these.
            _inputController.UnSubscribeAll();
            _inputController.SubscribeAxis(EInputEvents.MoveAxis, player.AvatarsContainer.AvatarController.InputMoveAxis);
            _inputController.SubscribeAxis(EInputEvents.AimAxis, player.AvatarsContainer.AvatarController.InputAimAxis);
            // AimAxis gets two handlers, so each aim input drives both the avatar and the camera.
            // The method groups bind to the controller instances present now, so replaced
            // controllers need another call.
            _inputController.SubscribeAxis(EInputEvents.AimAxis, player.AvatarsContainer.AvatarCameraController.SetAimDirection);
            _inputController.SubscribeButtons(EInputEvents.EscButton, () =>
            {
                _windowFsm.Advance(EGameWindowType.SettingsGeneral);
            });
        }

        /// <summary>
        /// Empty: the subscriptions made above stay in the input controller until something clears
        /// them.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
