/*
 * Implements IWeaponMagazine for a weapon with no ammo cycle. All three count properties return
 * the weapon data's BulletCount, IsReloading is always false and ReloadProgress is always 1. Every
 * method is empty, so the counts never drop here and none of the three events is ever raised by
 * this class.
 */
using System;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Behaviors.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Data;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Enums;

namespace GameCore.Game.Common.Inventory.Weapons.Behaviors.Magazine
{
    public class MeleeMagazine : IWeaponMagazine
    {
        #region Fields

        /// <summary>
        /// The only source of the numbers this magazine reports.
        /// </summary>
        readonly WeaponData _weaponData;

        #endregion

        #region Properties

        /// <summary>
        /// TotalBulletCount, BulletCount and BulletCountInMagazine all read the same field, so they
        /// can never differ from one another.
        /// </summary>
        public int TotalBulletCount { get { return _weaponData.BulletCount; } }
        public int BulletCount { get { return _weaponData.BulletCount; } }

        public int BulletCountInMagazine { get { return _weaponData.BulletCount; } }
        public bool IsReloading { get { return false; } }
        public float ReloadProgress { get { return 1f; } }

        #endregion

        #region Constructors

        public MeleeMagazine(WeaponData weaponData)
        {
            _weaponData = weaponData;
        }

        #endregion

        #region Events

        public event Action OnChangeAmmo;
        public event Action OnChangeBullet;
        public event Action<EReloadState> OnReload;

        #endregion

        #region Methods

        /// <summary>
        /// PopAmmo, Reload and OnChangeAmmoInvoke do nothing, so firing or reloading leaves every
        /// count unchanged and subscribers to OnReload or OnChangeAmmo get no calls.
        /// </summary>
        public void PopAmmo()
        {
        }

        public void Reload()
        {
        }

        public void OnChangeAmmoInvoke()
        {
        }

        #endregion

        #region ICustomUp

        public void CustomUpdate(float deltaTime)
        {
        }

        public void Dispose()
        {
        }

        #endregion
    }
}
