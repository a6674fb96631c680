/*
 * Puts a character's weapons into first-person form. Every weapon is reparented to its owner's
 * FirstPersonWeaponPivot point, found by the enum's string name. The selected weapon's animator is
 * activated and given the stored viewport shot values, while the others are rebound and
 * deactivated. Weapon and hands are shown only for the selected one.
 */
using System.Collections.Generic;
using GameCore.Game.Common.Characters.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Controllers
{
    public class WeaponFirstPersonCameraUpdateStates
    {
        /// <summary>
        /// Fixed at construction and applied to whichever weapon is selected on each update.
        /// </summary>
        Vector2 _viewportValues;

        public WeaponFirstPersonCameraUpdateStates(Vector2 viewportValues)
        {
            _viewportValues = viewportValues;
        }

        public void UpdateWeaponsStates(IEnumerable<IWeapon> weapons)
        {
            foreach (IWeapon weapon in weapons)
            {
                // Every weapon, selected or not, moves under the pivot, so a later switch needs no
                // reparenting.
                weapon.SetParent(weapon.Owner.AvatarTransformPoints.GetTransformByKey(ETransformPointKeys.FirstPersonWeaponPivot.ToString()));

                if (weapon.Selected)
                {
                    weapon.WeaponAnimatorController.SetActive(true);
                    weapon.SetViewportShotValues(_viewportValues);
                }
                else
                {
                    weapon.WeaponAnimatorController.Rebind();
                    weapon.WeaponAnimatorController.SetActive(false);
                }

                // Both visibility calls follow Selected, so exactly the weapons marked selected
                // are shown with hands.
                weapon.SetVisible(weapon.Selected);
                weapon.SetVisibleHands(weapon.Selected);
            }
        }
    }
}
