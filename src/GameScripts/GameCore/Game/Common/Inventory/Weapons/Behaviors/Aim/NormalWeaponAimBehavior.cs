/*
 * Aim-down-sights behaviour for one weapon. StartAim and StopAim set AimState, toggle the weapon
 * animator's aiming flag and switch the avatar camera between the aiming and normal field of view.
 * SetWeapon must be called before either, since the weapon is used without a null check, while the
 * HUD controller and the camera controller are optional.
 */
using System;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Interfaces;
using ShooterEngine.GameCore.Game.Common.HudController.Enums;
using ShooterEngine.GameCore.Game.Common.HudController.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Behaviors.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;

namespace GameCore.Game.Common.Inventory.Weapons.Behaviors.Aim
{
    public class NormalWeaponAimBehavior : IWeaponAimBehavior
    {
        public event Action<bool> OnChangeAimState;
        
        public bool AimState
        {
            get => _aimState;

            // The event is raised only when the value actually changes. Calling StartAim twice
            // raises it once, but the animator, camera and HUD calls still repeat.
            private set
            {
                if (_aimState != value)
                {
                    _aimState = value;
                    OnChangeAimState.Invoke(value);
                }
            }
        }
        
        private readonly IHudController _hudController;
        
        private IWeapon _weapon;
        private IAvatarCameraController _avatarCameraController;
        
        private bool _aimState;
        
        public NormalWeaponAimBehavior(IHudController hudController)
        {
            _hudController = hudController;
        }

        public void SetWeapon(IWeapon weapon)
        {
            _weapon = weapon;
        }
        
        public void SetAvatarCameraController(IAvatarCameraController avatarCameraController)
        {
            _avatarCameraController = avatarCameraController;
        }

        public void StartAim()
        {
            // AimState is set first, so listeners are notified before the animator and camera are
            // updated.
            AimState = true;
            
            _hudController?.SetElementState(EHudControllerElement.Crosshire, true);
            _weapon.WeaponAnimatorController.SetAimingState(true);
            _avatarCameraController?.SetFovState(ECameraFovState.Aiming);
        }

        public void StopAim()
        {
            AimState = false;
            
            _hudController?.SetElementState(EHudControllerElement.Crosshire, true);
            _weapon.WeaponAnimatorController.SetAimingState(false);
            _avatarCameraController?.SetFovState(ECameraFovState.Normal);
        }
    }
}
