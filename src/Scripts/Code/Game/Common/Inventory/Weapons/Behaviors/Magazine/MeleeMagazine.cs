using System;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Behaviors.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Data;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Enums;

namespace GameCore.Game.Common.Inventory.Weapons.Behaviors.Magazine
{
    public class MeleeMagazine : IWeaponMagazine
    {
        public MeleeMagazine(WeaponData weaponData)
        {
            BulletCountInMagazine = weaponData.BulletCount;
        }

        public event Action<EReloadState> OnReload;
        public event Action OnChangeBullet;
        public event Action OnChangeAmmo;

        public int TotalBulletCount => BulletCountInMagazine;
        public int BulletCount => BulletCountInMagazine;
        public int BulletCountInMagazine { get; }
        public bool IsReloading => false;
        public float ReloadProgress => 1f;

        public void PopAmmo() { }
        public void Reload() { }
        public void OnChangeAmmoInvoke() { }
        public void CustomUpdate(float deltaTime) { }
        public void Dispose() { }
    }
}
