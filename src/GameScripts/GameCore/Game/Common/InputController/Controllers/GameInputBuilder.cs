/*
 * Routes the local player's input events to avatar movement, aim, camera, weapon, window and
 * network actions. BuildLocalPlayerInput first clears every subscription on the shared input
 * controller, stores the player, then registers handlers that read the stored player and the
 * autorun flag each time an event fires. The autorun flag is set and cleared by the double-tap
 * start and finish events and is also cleared when the player dies. Dispose detaches only the
 * death handler; the input subscriptions stay on the controller until the next UnSubscribeAll.
 */
using GameCore.Game.Common.Characters.Enums;
using ShooterEngine.GameCore.Game.Common.CameraControllerSwitcher.Enums;
using ShooterEngine.GameCore.Game.Common.CameraControllerSwitcher.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using ShooterEngine.GameCore.Game.Common.EntitiesBuilders.Interfaces;
using ShooterEngine.GameCore.Game.Common.Enums;
using ShooterEngine.GameCore.Game.Common.InputController.Enums;
using ShooterEngine.GameCore.Game.Common.InputController.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.InputController.Controllers
{
    public class GameInputBuilder : IInputBuilder
    {
        /// <summary>
        /// Move input that replaces real input during autorun; it is already unit length, so
        /// normalizing it later leaves it at (0, 1).
        /// </summary>
        private static readonly Vector2 MoveDirectionForAutoRun = new Vector2(0, 1);
        
        private readonly IInputController _inputController;
        private readonly ICameraControllerSwitcher _cameraSwitcher;
        private readonly IWeaponDefaultSelector _weaponDefaultSelector;
        private readonly IWeaponSelectorBuilder _weaponSelectorBuilder;
        private readonly Network.Interfaces.INetworkConnector _networkConnector;
        private readonly Engine.Extensions.WindowFSM.Interfaces.IWindowFSM<EGameWindowType> _windowFsm;

        private IPlayer _player;
        
        /// <summary>
        /// True between a MoveAreaDoubleTapStart and the next MoveAreaDoubleTapFinish event, or
        /// until the player dies. It is not reset when input is rebuilt.
        /// </summary>
        private bool _isInAutoRun;
        
        public GameInputBuilder(ICameraControllerSwitcher cameraSwitcher, 
            IWeaponDefaultSelector weaponDefaultSelector,
            IWeaponSelectorBuilder weaponSelectorBuilder, 
            Network.Interfaces.INetworkConnector networkConnector,
            IInputController inputController, Engine.Extensions.WindowFSM.Interfaces.IWindowFSM<EGameWindowType> windowFsm)
        {
            _inputController = inputController;
            _cameraSwitcher = cameraSwitcher;
            _weaponDefaultSelector = weaponDefaultSelector;
            _weaponSelectorBuilder = weaponSelectorBuilder;
            _networkConnector = networkConnector;
            _windowFsm = windowFsm;
        }

        public void BuildLocalPlayerInput(IPlayer player)
        {
            // Removes handlers from an earlier build so events are not handled twice or sent to a
            // previous player.
            _inputController.UnSubscribeAll();

            _player = player;
            
            // Stays attached until Dispose removes it.
            _player.OnDie += OnPlayerDie;

            _inputController.SubscribeAxis(EInputEvents.MoveAxis, delegate(Vector2 direction)
            {
                // Any incoming direction, including zero, is ignored while autorun is on.
                if (_isInAutoRun)
                {
                    direction = MoveDirectionForAutoRun;
                }
                
                // Makes speed independent of stick angle: (1, 1) becomes about (0.707, 0.707). A
                // zero vector stays zero.
                direction = direction.normalized;
                
                _player.AvatarsContainer.AvatarController.InputMoveAxis(direction);
                _player.Model.SetMoveDirection(direction);
            });

            // These transforms are looked up once here and captured by the aim handler below, so
            // it keeps using them until input is rebuilt. The camera is taken as the first child
            // of the camera parent point.
            var cameraTransform = _player.AvatarTransformPoints.GetTransformByKey(ETransformPointKeys.CameraParent.ToString()).GetChild(0);
            var cameraParentTransform = _player.AvatarTransformPoints.GetTransformByKey(ETransformPointKeys.CameraParent.ToString());
            var firstPersonWeaponRotatePoint = _player.AvatarTransformPoints.GetTransformByKey(ETransformPointKeys.FirstPersonWeaponRotatePoint.ToString());
            var thirdPersonWeaponRotatePoint = _player.AvatarTransformPoints.GetTransformByKey(ETransformPointKeys.ThirdPersonWeaponRotatePoint.ToString());

            _inputController.SubscribeAxis(EInputEvents.AimAxis, _player.AvatarsContainer.AvatarController.InputAimAxis);
            _inputController.SubscribeAxis(EInputEvents.AimAxis, _player.AvatarsContainer.AvatarCameraController.SetAimDirection);
           
            // Copies the camera rotation onto the weapon pivot of the active camera mode. The
            // camera parent then follows the first-person pivot's position in both modes.
            _inputController.SubscribeAxis(EInputEvents.AimAxis, vector2 =>
            {
                if (_cameraSwitcher.CurrentType == ECameraControllerType.FirstPerson)
                {
                    firstPersonWeaponRotatePoint.rotation = cameraTransform.rotation;
                }
                else
                {
                    thirdPersonWeaponRotatePoint.rotation = cameraTransform.rotation;
                }
  
                cameraParentTransform.position = firstPersonWeaponRotatePoint.position;
            });

            _inputController.SubscribeButtons(EInputEvents.TabButton, () =>
            {
                _windowFsm.Advance(EGameWindowType.PlayersTableWindow);
            });
            
            _inputController.SubscribeButtons(EInputEvents.EscButton, () =>
            {
                _windowFsm.Advance(EGameWindowType.SettingsGeneral);
            });
            
            _inputController.SubscribeButtons(EInputEvents.JumpButton, () =>
            {
                // The animation callback is handed to Jump, so the jump animation and the weapon's
                // jump animation play only if the avatar controller invokes it.
                _player.AvatarsContainer.AvatarController.Jump(() =>
                {
                    _player.AvatarsContainer.AvatarAnimationController.PlayAnimation(EAnimationType.Jump);
                    _player.WeaponsContainer.CurrentWeapon?.WeaponAnimatorController.Jump();
                });
            });

            _inputController.SubscribeButtons(EInputEvents.SwitchCameraButton, () =>
            {
                // Toggles the mode: FirstPerson goes to ThirdPerson, and any other current type
                // goes to FirstPerson.
                _cameraSwitcher.SetCameraController(_cameraSwitcher.CurrentType == ECameraControllerType.FirstPerson ? ECameraControllerType.ThirdPerson : ECameraControllerType.FirstPerson);

                // Aiming is stopped on every switch, so the new view starts without aim.
                _player.WeaponsContainer.CurrentWeapon?.AimBehavior.StopAim();
            });


            _inputController.SubscribeButtons(EInputEvents.ShotButton, () =>
            {
                // A shot needs three things: a current weapon, a player who is not invulnerable,
                // and the weapon reporting that a shot is available. The checks short-circuit in
                // that order.
                if (_player.WeaponsContainer.CurrentWeapon != null && 
                    !player.IsInvulnerability && 
                    player.WeaponsContainer.CurrentWeapon.GetShootAvailable())
                {
                    player.WeaponsContainer.CurrentWeapon.ShotToCameraDirection();
                }
            });

            _inputController.SubscribeButtons(EInputEvents.AimButton, () =>
            {
                if (_player.WeaponsContainer.CurrentWeapon != null)
                {
                    // Each press flips the aim state. With no current weapon, the press does
                    // nothing.
                    if (_player.WeaponsContainer.CurrentWeapon.AimBehavior.AimState)
                    {
                        _player.WeaponsContainer.CurrentWeapon.AimBehavior.StopAim();
                    }
                    else
                    {
                        _player.WeaponsContainer.CurrentWeapon.AimBehavior.StartAim();
                    }
                }
            });

            // The method group binds to the weapon collection that exists at build time.
            _inputController.SubscribeButtons(EInputEvents.RemoveWeaponsButton, _player.Inventory.Weapons.RemoveAll);
            
            _inputController.SubscribeButtons(EInputEvents.InventoryButton, () =>
            {
                _windowFsm.Advance(EGameWindowType.InventoryWindow);
            });
            
            _inputController.SubscribeButtons(EInputEvents.Weapon1Slot, delegate
            {
                // Slot buttons map to selector indices 0 and 1. With no current selector, the
                // press does nothing.
                _weaponSelectorBuilder.CurrentWeaponSelector?.SelectWeapon(0);
            });
            
            _inputController.SubscribeButtons(EInputEvents.Weapon2Slot, delegate
            {
                _weaponSelectorBuilder.CurrentWeaponSelector?.SelectWeapon(1);
            });

            _inputController.SubscribeButtons(EInputEvents.WeaponDefaultSlot, () => { _weaponDefaultSelector.Select(); });

            _inputController.SubscribeButtons(EInputEvents.ReloadButton, delegate
            {
                // Does nothing when there is no current weapon or the weapon has no magazine.
                _player.WeaponsContainer.CurrentWeapon?.WeaponMagazine?.Reload();
            });
            
            _inputController.SubscribeButtons(EInputEvents.DisconnectButton, delegate
            {
                _networkConnector.Disconnect();
            });
            
            _inputController.SubscribeButtons(EInputEvents.MoveAreaDoubleTapStart, delegate
            {
                _isInAutoRun = true;
            });
            
            _inputController.SubscribeButtons(EInputEvents.MoveAreaDoubleTapFinish, delegate
            {
                _isInAutoRun = false;
            });
            
            // On lock, movement, aim and the model's move direction are zeroed so the avatar does
            // not keep acting on the last input. Unlocking does nothing here; motion resumes with
            // the next axis events.
            _inputController.SubscribeChangeLockState(delegate (bool inputIsLocked)
            {
                if (inputIsLocked)
                {
                    _player.AvatarsContainer.AvatarController.InputMoveAxis(Vector2.zero);
                    _player.AvatarsContainer.AvatarCameraController.SetAimDirection(Vector2.zero);
                    _player.Model.SetMoveDirection(Vector2.zero);
                }
            });
        }

        /// <summary>
        /// Clears autorun so movement after death is not forced forward.
        /// </summary>
        private void OnPlayerDie()
        {
            _isInAutoRun = false;
        }

        /// <summary>
        /// Only unhooks the death handler from the most recently stored player. It does nothing if
        /// input was never built.
        /// </summary>
        public void Dispose()
        {
            if (_player != null)
            {
                _player.OnDie -= OnPlayerDie;
            }
        }
    }
}
