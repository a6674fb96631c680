/*
 * Arranges a character's weapons for a third-person view. The selected weapon is attached to the
 * third-person pivot, its animator is switched on and it gets the stored viewport shot values.
 * Unselected weapons go to a side point if they are pistols or a back point otherwise, with their
 * animators rebound and switched off. A second pass then keeps only one stowed pistol and one
 * stowed non-pistol visible.
 */
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.Common.Characters.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Controllers
{
    public class WeaponThirdPersonCameraUpdateStates
    {
        /// <summary>
        /// Set once at construction and given to whichever weapon is selected on each update.
        /// </summary>
        Vector2 _viewportValues;

        public WeaponThirdPersonCameraUpdateStates(Vector2 viewportValues)
        {
            _viewportValues = viewportValues;
        }

        public void UpdateWeaponsStates(IEnumerable<IWeapon> weapons)
        {
            foreach (IWeapon weapon in weapons)
            {
                if (weapon.Selected)
                {
                    weapon.SetParent(weapon.Owner.AvatarTransformPoints.GetTransformByKey(ETransformPointKeys.ThirdPersonWeaponPivot.ToString()));
                    weapon.WeaponAnimatorController.SetActive(true);
                    weapon.SetViewportShotValues(_viewportValues);
                }
                else
                {
                    if (weapon.WeaponData.WeaponType == EWeaponType.Pistol)
                    {
                        weapon.SetParent(weapon.Owner.AvatarTransformPoints.GetTransformByKey(ETransformPointKeys.ThirdPersonSideWeaponPoint.ToString()));
                    }
                    else
                    {
                        weapon.SetParent(weapon.Owner.AvatarTransformPoints.GetTransformByKey(ETransformPointKeys.ThirdPersonBackWeaponPoint.ToString()));
                    }

                    weapon.WeaponAnimatorController.Rebind();
                    weapon.WeaponAnimatorController.SetActive(false);
                }

                // Every weapon is shown here, stowed ones included, because the visibility pass
                // below only considers weapons that are already visible.
                weapon.SetVisible(true);
                weapon.SetVisibleHands(false);
            }

            CheckAndSetBackAndSideWeaponsVisible(weapons);
        }

        void CheckAndSetBackAndSideWeaponsVisible(IEnumerable<IWeapon> weapons)
        {
            // The first match in enumeration order wins; with two unselected pistols, only the
            // first stays visible on the side point.
            IWeapon sideWeapon = weapons.FirstOrDefault(w => w.WeaponData.WeaponType == EWeaponType.Pistol 
                                                            && w.Selected == false 
                                                            && w.Visible == true);

            IWeapon backWeapon = weapons.FirstOrDefault(w => w.WeaponData.WeaponType != EWeaponType.Pistol
                                                             && w.Selected == false 
                                                             && w.Visible == true);

            foreach (IWeapon weapon in weapons)
            {
                // The selected weapon is never hidden; when no stowed pistol exists, sideWeapon is
                // null and only backWeapon is spared.
                if (weapon != sideWeapon && weapon != backWeapon && weapon.Visible == true && weapon.Selected == false)
                {
                    weapon.SetVisible(false);
                }
            }
        }
    }
}
