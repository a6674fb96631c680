/*
 * Tracks which weapon a character holds and re-raises that weapon's shot and aim events as its
 * own. SetCurrentWeapon moves the selected state and the event subscriptions from the old weapon
 * to the new one and stops aiming on both. SetOwner must come before SetWeaponsVisibleState, which
 * reads the owner's inventory.
 */
using System;
using ShooterEngine.GameCore.Game.Common.Characters.Containers.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.Characters.Containers
{
    public class WeaponsContainer : IWeaponsContainer
    {
        public event Action<string> OnChangeCurrentWeapon;
        public event Action<bool> OnChangeAimState;
        public event Action OnCurrentWeaponShot;
        
        public ICharacter Owner { get; protected set; }
        public IWeapon DefaultWeapon { get; private set; }
        public IWeapon CurrentWeapon { get; private set; }
        public bool HasWeapon => CurrentWeapon != null;

        public void SetDefaultWeapon(IWeapon defaultWeapon)
        {
            DefaultWeapon = defaultWeapon;
        }
        
        public void SetCurrentWeapon(IWeapon weapon)
        {
            // Selecting the weapon already held, including null when nothing is held, returns at
            // once, so no event fires and aiming is not reset.
            if (CurrentWeapon == weapon)
            {
                return;
            }
            
            // The old weapon is deselected and unhooked first, so its later shots and aim changes
            // stop reaching this container's listeners.
            if (CurrentWeapon != null)
            {
                CurrentWeapon?.AimBehavior.StopAim();
                CurrentWeapon.SetSelectedState(false);
                CurrentWeapon.OnShot -= OnCurrentWeaponShotInvokator;
                CurrentWeapon.AimBehavior.OnChangeAimState -= OnChangeAimStateInvokator;
            }

            CurrentWeapon = weapon;
            
            if (CurrentWeapon != null)
            {
                CurrentWeapon = weapon;
                CurrentWeapon.SetSelectedState(true);
                CurrentWeapon.OnShot += OnCurrentWeaponShotInvokator;
                CurrentWeapon.AimBehavior.OnChangeAimState += OnChangeAimStateInvokator;
                // A newly selected weapon therefore starts out not aiming.
                CurrentWeapon.AimBehavior.StopAim();
            }
            
            // Listeners get the weapon's Data.Name, or an empty string when the selection is
            // cleared to null.
            OnChangeCurrentWeapon?.Invoke(weapon == null ? string.Empty : weapon.Data.Name);
        }

        /// <summary>
        /// Named methods rather than lambdas, so the same delegate can be removed with -= when the
        /// weapon changes.
        /// </summary>
        private void OnCurrentWeaponShotInvokator()
        {
            OnCurrentWeaponShot?.Invoke();
        }
        
        private void OnChangeAimStateInvokator(bool state)
        {
            OnChangeAimState?.Invoke(state);
        }
        
        public void SetOwner(ICharacter owner)
        {
            Owner = owner;
        }

        /// <summary>
        /// DefaultWeapon may be null, but Owner must already be set because the equipped list comes
        /// from its inventory.
        /// </summary>
        public void SetWeaponsVisibleState(bool isVisible)
        {
            if (DefaultWeapon != null)
            {
                DefaultWeapon.SetVisible(isVisible);
            }

            var equipedWeapons = Owner.Inventory.Weapons.GetEquipedItems();
            
            foreach (var weapon in equipedWeapons)
            {
                weapon.SetVisible(isVisible);
            }
        }

        public void Dispose()
        {
            CurrentWeapon?.Dispose();
            
            OnChangeCurrentWeapon = null;
            OnCurrentWeaponShot = null;
        }
    }
}
