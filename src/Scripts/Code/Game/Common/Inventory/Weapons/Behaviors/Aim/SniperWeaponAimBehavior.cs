/*
 * Switches a weapon into a scoped sniper view and back. StartAim stores the current camera type
 * and input sensitivity, forces the first-person camera and sniper FOV, hides the weapon model,
 * lowers sensitivity and swaps HUD elements for the scope; StopAim restores these from the stored
 * values. The weapon magazine's reload events also drive it: a reload that starts while aiming
 * stops the aim and sets a flag, and the matching Done event re-enters aim if the weapon is still
 * selected. SetWeapon must run before StartAim or StopAim, since both dereference the weapon.
 */
using System;
using ShooterEngine.GameCore.Game.Common.CameraControllerSwitcher;
using ShooterEngine.GameCore.Game.Common.CameraControllerSwitcher.Enums;
using ShooterEngine.GameCore.Game.Common.CameraControllerSwitcher.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Interfaces;
using ShooterEngine.GameCore.Game.Common.HudController;
using ShooterEngine.GameCore.Game.Common.HudController.Enums;
using ShooterEngine.GameCore.Game.Common.HudController.Interfaces;
using ShooterEngine.GameCore.Game.Common.InputController;
using ShooterEngine.GameCore.Game.Common.InputController.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Behaviors.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;

namespace GameCore.Game.Common.Inventory.Weapons.Behaviors.Aim
{
    public class SniperWeaponAimBehavior : IWeaponAimBehavior
    {
        /// <summary>
        /// Scale applied to the sensitivity read at aim start; for example 2.0 becomes 0.32 while
        /// scoped.
        /// </summary>
        private const float SensetiveRation = 0.16f;

        public event Action<bool> OnChangeAimState;

        readonly IInputController _inputController;
        readonly IHudController _hudController;
        readonly ICameraControllerSwitcher _cameraControllerSwitcher;

        IWeapon _weapon;

        IAvatarCameraController _avatarCameraController;

        /// <summary>
        /// Camera type that was active before StartAim forced first person; StopAim switches back
        /// to it.
        /// </summary>
        ECameraControllerType _startCameraControllerType;
        /// <summary>
        /// Baseline sensitivity restored by StopAim; taken at construction so a StopAim before any
        /// StartAim restores a real value.
        /// </summary>
        float _normalSensetiveValue;
        /// <summary>
        /// Set when a reload start interrupts aiming, so the reload Done event knows to resume it.
        /// </summary>
        bool _needReturnToAim;
        /// <summary>
        /// Gates the camera restore, so StopAim without a preceding StartAim leaves the camera type
        /// unchanged.
        /// </summary>
        bool _wasStartAim;
        bool _aimState;

        public SniperWeaponAimBehavior(IInputController inputController, IHudController hudController,
            ICameraControllerSwitcher cameraControllerSwitcher)
        {
            _hudController = hudController;

            _cameraControllerSwitcher = cameraControllerSwitcher;
            _inputController = inputController;
            if (_inputController != null)
            {
                _normalSensetiveValue = _inputController.Sensetive;
            }
        }

        public bool AimState
        {
            get { return _aimState; }
            // Raises the event only on an actual change, so repeated StopAim calls do not notify
            // again.
            private set
            {
                if (_aimState != value)
                {
                    _aimState = value;
                    OnChangeAimState.Invoke(value);
                }
            }
        }

        public void SetWeapon(IWeapon weapon)
        {
            _weapon = weapon;

            _weapon.WeaponMagazine.OnReload += WeaponMagazineOnOnReload;
        }

        /// <summary>
        /// On Start while aiming, remembers the aim and leaves it; on Done, resumes only if aim was
        /// interrupted and is still off. The flag is cleared even when the weapon is no longer
        /// selected, so a deselected weapon does not resume later.
        /// </summary>
        void WeaponMagazineOnOnReload(EReloadState reloadState)
        {
            if (reloadState == EReloadState.Start)
            {
                if (AimState)
                {
                    _needReturnToAim = true;

                    StopAim();
                }
            }
            else if (reloadState == EReloadState.Done && !AimState && _needReturnToAim)
            {
                _needReturnToAim = false;

                if (_weapon.Selected)
                    StartAim();
            }
        }

        public void SetAvatarCameraController(IAvatarCameraController avatarCameraController)
        {
            _avatarCameraController = avatarCameraController;
        }

        public void StartAim()
        {
            // Aiming is refused mid-reload; the reload handler brings it back afterwards only if a
            // reload interrupted an aim.
            if (_weapon.WeaponMagazine.IsReloading)
                return;

            // Set before the side effects, so OnChangeAimState subscribers run before the camera,
            // FOV and HUD change.
            AimState = true;
            _wasStartAim = true;

            if (_cameraControllerSwitcher != null)
            {
                _startCameraControllerType = _cameraControllerSwitcher.CurrentType;
                _cameraControllerSwitcher.SetCameraController(ECameraControllerType.FirstPerson);
            }

            _weapon.WeaponAnimatorController.SetAimingState(true);
            _weapon.SetVisible(false);

            if (_avatarCameraController != null)
                _avatarCameraController.SetFovState(ECameraFovState.Sniper);

            if (_inputController != null)
            {
                // Re-read on each start, so the restore value is whatever the player had just
                // before this aim.
                _normalSensetiveValue = _inputController.Sensetive;
                _inputController.SetSensetive(_normalSensetiveValue * SensetiveRation);
            }

            if (_hudController != null)
            {
                _hudController.SetElementState(EHudControllerElement.InventoryButton, false);
                _hudController.SetElementState(EHudControllerElement.Crosshire, false);
                _hudController.SetElementState(EHudControllerElement.ActionButton, false);
                _hudController.SetElementState(EHudControllerElement.PlayersTableButton, false);
                _hudController.SetElementState(EHudControllerElement.SwitchCameraButton, false);
                _hudController.SetElementState(EHudControllerElement.WeaponSelector, false);
                _hudController.SetElementState(EHudControllerElement.SniperScope, true);
            }
        }
        
        public void StopAim()
        {
            // The model, animator, FOV, sensitivity and HUD steps run even when not aiming; only
            // the camera restore is gated.
            AimState = false;

            _weapon.SetVisible(true);

            if (_wasStartAim)
            {
                if (_cameraControllerSwitcher != null)
                    _cameraControllerSwitcher.SetCameraController(_startCameraControllerType);
            }

            _weapon.WeaponAnimatorController.SetAimingState(false);

            if (_avatarCameraController != null)
                _avatarCameraController.SetFovState(ECameraFovState.Normal);
            
            if (_inputController != null)
                _inputController.SetSensetive(_normalSensetiveValue);

            if (_hudController != null)
            {
                _hudController.SetElementState(EHudControllerElement.InventoryButton, true);
                _hudController.SetElementState(EHudControllerElement.Crosshire, false);
                _hudController.SetElementState(EHudControllerElement.PlayersTableButton, true);
                _hudController.SetElementState(EHudControllerElement.SwitchCameraButton, true);
                _hudController.SetElementState(EHudControllerElement.WeaponSelector, true);
                _hudController.SetElementState(EHudControllerElement.SniperScope, false);

                // The action button returns only when the owner's hitting controller reports a
                // non-zero DropItemsInAreaCount.
                if (_weapon.Owner.AvatarHittingController.DropItemsInAreaCount != 0)
                {
                    _hudController.SetElementState(EHudControllerElement.ActionButton, true);
                }
                else
                {
                    _hudController.SetElementState(EHudControllerElement.ActionButton, false);
                }
            }

            // Cleared so a second StopAim does not switch the camera again.
            _wasStartAim = false;
        }
    }
}
