/*
 * Declares aiming for a weapon. It is given the IWeapon and an avatar camera controller, and
 * StartAim and StopAim change aiming. The current value is read through AimState, and changes are
 * raised through OnChangeAimState with a bool.
 */
using System;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Behaviors.Interfaces
{
    public interface IWeaponAimBehavior
    {
        event Action<bool> OnChangeAimState;
        bool AimState { get; }

        void SetWeapon(IWeapon weapon);

        void SetAvatarCameraController(IAvatarCameraController avatarCameraController);

        void StartAim();

        void StopAim();
    }
}
