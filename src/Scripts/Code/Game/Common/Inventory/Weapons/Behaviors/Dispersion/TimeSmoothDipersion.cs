/*
 * Computes a random aim offset whose size builds as shots are fired and fades back over time.
 * Shoot raises a multiplier kept between 0 and 1. CustomUpdate lowers it by elapsed time once 1.5
 * cooldowns pass after the last shot. CalculateDispersion scales a random vector by that
 * multiplier. SetWeaponData must come before Shoot or CalculateDispersion, which throw without it.
 */
using Engine.Extensions.Unity.Interfaces;
using Engine.Extensions.Unity.UnityEventMediator.Interfaces;
using Engine.Extensions.Unity.UnityTimeProvider.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Behaviors.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Data;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon;
using UnityEngine;

namespace GameCore.Game.Common.Inventory.Weapons.Behaviors.Dispersion
{
    public class TimeSmoothDipersion : IDispersionBehavior
    {
        /// <summary>
        /// Scales the weapon's Dispersion into the amount each counted shot adds; with Dispersion
        /// 0.04 a shot adds 0.2.
        /// </summary>
        private const float DipersionSpeed = 5f;

        readonly IUnityEventMediator _unityEventMediator;
        readonly IUnityTimeProvider _timeProvider;

        float _lastShotTime;
        /// <summary>
        /// Spread multiplier, held in the 0 to 1 range; it starts at 0, so CalculateDispersion
        /// returns a zero vector until a shot raises it.
        /// </summary>
        float _dipersionValue;

        WeaponData _weaponData;

        public TimeSmoothDipersion(IUnityEventMediator unityEventMediator, IUnityTimeProvider timeProvider)
        {
            _unityEventMediator = unityEventMediator;
            _timeProvider = timeProvider;

            _unityEventMediator.Register(this);
        }

        public void SetWeaponData(WeaponData weaponData)
        {
            _weaponData = weaponData;
        }

        public void Shoot()
        {
            if (_weaponData == null)
                throw new System.Exception("Error. Need set WeaponData");

            if (_lastShotTime <= _timeProvider.Time + _weaponData.Cooldown * 1.5f)
            {
                // With Dispersion 0.04, five such shots reach 0.2 × 5 = 1, and the clamp below
                // keeps further shots at 1.
                _dipersionValue += _weaponData.Dispersion * DipersionSpeed;
            }

            _dipersionValue = Mathf.Clamp01(_dipersionValue);

            _lastShotTime = _timeProvider.Time;
        }

        public Vector3 CalculateDispersion()
        {
            if (_weaponData == null)
                throw new System.Exception("Error. Need set WeaponData");

            // Each axis is drawn independently from -Dispersion to Dispersion, then the whole
            // vector is scaled by the accumulated multiplier.
            return new Vector3(
                Random.Range(-_weaponData.Dispersion, _weaponData.Dispersion),
                Random.Range(-_weaponData.Dispersion, _weaponData.Dispersion),
                Random.Range(-_weaponData.Dispersion, _weaponData.Dispersion)) * _dipersionValue;
        }

        public void CustomUpdate(float deltaTime)
        {
            if (_weaponData == null)
                return;
            
            if (_dipersionValue > 0 && _timeProvider.Time >= _lastShotTime + _weaponData.Cooldown * 1.5f)
            {
                // Subtracting deltaTime takes a full multiplier of 1 down to 0 over one second of
                // updates.
                _dipersionValue = Mathf.Clamp01(_dipersionValue - deltaTime);
            }
        }

        public void Dispose()
        {
            // Reverses the registration made in the constructor.
            _unityEventMediator.UnRegister(this);
        }
    }

}
