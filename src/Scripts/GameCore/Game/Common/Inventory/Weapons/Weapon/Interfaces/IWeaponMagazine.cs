/*
 * Declares an updatable, disposable weapon magazine that exposes total, loaded and in-magazine
 * bullet counts, reload state and progress, and events for reload state, bullet and ammo changes.
 */
using System;
using Engine.Extensions.Unity.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Enums;

namespace ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Behaviors.Interfaces
{
    public interface IWeaponMagazine : IUpdatable, IDisposable
    {
        event Action<EReloadState> OnReload;
        event Action OnChangeBullet;
        event Action OnChangeAmmo;

        int TotalBulletCount { get; }

        int BulletCount { get; }

        int BulletCountInMagazine { get; }

        bool IsReloading { get; }

        float ReloadProgress { get; }

        void PopAmmo();

        void Reload();
        void OnChangeAmmoInvoke();
    }
}
