/*
 * Produces a random aim offset per shot: each axis is drawn independently from the weapon data's
 * Dispersion range, with no per-shot state, so Shoot and CustomUpdate do nothing.
 */
using Engine.Extensions.Unity.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Behaviors.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Data;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon;
using UnityEngine;

namespace GameCore.Game.Common.Inventory.Weapons.Behaviors.Dispersion
{
    public class StaticDipersion : IDispersionBehavior
    {
        WeaponData _weaponData;

        public void SetWeaponData(WeaponData weaponData)
        {
            _weaponData = weaponData;
        }

        public void Shoot() { }

        /// <summary>
        /// With Dispersion 0.5 each component lies in [-0.5, 0.5]; SetWeaponData must be called
        /// first.
        /// </summary>
        public Vector3 CalculateDispersion()
        {
            return new Vector3(
                Random.Range(-_weaponData.Dispersion, _weaponData.Dispersion),
                Random.Range(-_weaponData.Dispersion, _weaponData.Dispersion),
                Random.Range(-_weaponData.Dispersion, _weaponData.Dispersion));
        }

        public void CustomUpdate(float deltaTime) { }
        public void Dispose() { }
    }
}
