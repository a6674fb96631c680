/*
 * A no-op aim behaviour: every member does nothing, the aim state is always false, and the change
 * event is declared but never raised here.
 */
using System;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Behaviors.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;

namespace GameCore.Game.Common.Inventory.Weapons.Behaviors.Aim
{
    public class NothingWeaponAimBehavior : IWeaponAimBehavior
    {
        public event Action<bool> OnChangeAimState;

        /// <summary>
        /// Fixed at false, so callers checking the state treat this weapon as never aiming.
        /// </summary>
        public bool AimState { get { return false; } }

        public void SetWeapon(IWeapon weapon) { }
        public void SetAvatarCameraController(IAvatarCameraController avatarCameraController) { }
        public void StartAim() { }
        public void StopAim() { }
    }
}
