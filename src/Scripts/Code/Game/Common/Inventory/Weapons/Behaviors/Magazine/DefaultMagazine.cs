/*
 * Tracks a weapon's loaded rounds against the owner's stock of matching ammo and runs timed
 * reloads. The constructor registers with the event mediator and subscribes to the owner's ammo
 * inventory and death, and Dispose undoes both. Inventory events rescan ammo items whose name
 * equals the weapon's BulletName and resync the counts. PopAmmo fires one round, removing it from
 * both counts and from the inventory item; emptying the magazine schedules a reload after the
 * weapon cooldown, and CustomUpdate counts down that delay and then the reload time, raising
 * OnReload Start and Done.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Extensions.Unity.Interfaces;
using Engine.Extensions.Unity.UnityEventMediator.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Ammo.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Behaviors.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Data;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.Inventory.Weapons.Behaviors.Magazine
{
    public class DefaultMagazine : IWeaponMagazine
    {
        #region Fields

        readonly ICharacter _owner;
        readonly WeaponData _weaponData;
        readonly IUnityEventMediator _unityEventMediator;

        /// <summary>
        /// _reloadInProgress runs the reload timer; _timeoutOfReload runs the delay queued when the
        /// magazine empties.
        /// </summary>
        bool _reloadInProgress;
        bool _timeoutOfReload;

        float _reloadTimer;
        float _timeCounterOfReload;

        IAmmo _ammoItem;
        IEnumerable<IAmmo> _ammoItems;

        #endregion

        #region Properties

        /// <summary>
        /// The total includes rounds already loaded: firing decrements both counts, and the total
        /// is the sum of matching item quantities.
        /// </summary>
        public int TotalBulletCount { get; private set; }
        public int BulletCount { get; private set; }

        public int BulletCountInMagazine { get { return _weaponData.BulletCount; } }
        public bool IsReloading { get { return _reloadInProgress; } }
        /// <summary>
        /// Rises from 0 to 1 as _reloadTimer counts down from ReloadTime; ReloadTime 2 with 0.5
        /// left gives 0.75, and it passes 1 once the timer drops below zero.
        /// </summary>
        public float ReloadProgress { get { return 1 - _reloadTimer / _weaponData.ReloadTime; } }

        /// <summary>
        /// Needs free space and any stock; for example a full 30 of 30, or a total of 0, blocks it.
        /// </summary>
        bool CanReload { get { return (BulletCount < _weaponData.BulletCount && TotalBulletCount > 0); } }

        #endregion

        #region Constructors

        public DefaultMagazine(ICharacter owner, WeaponData weaponData, IUnityEventMediator unityEventMediator)
        {
            _owner = owner;
            _weaponData = weaponData;

            _unityEventMediator = unityEventMediator;

            _unityEventMediator.Register(this);

            _owner.Inventory.Ammos.OnAddItem += OnAddAmmoItem;
            _owner.Inventory.Ammos.OnRemoveItem += OnRemoveAmmoItem;
            _owner.Inventory.Ammos.OnChangeQuantity += OnChangeQuantityItem;
            _owner.OnDie += OwnerOnDie;
        }

        #endregion

        #region Events

        public event Action OnChangeAmmo;
        public event Action OnChangeBullet;
        public event Action<EReloadState> OnReload;

        void OnAddAmmoItem(IInventoryItem item, int index)
        {
            ImportAmmoItems();
            UpdateTotalBulletCount();

            // Picking up ammo for an empty magazine starts a reload at once.
            if (BulletCount == 0 && TotalBulletCount > 0)
            {
                ReloadInternal();
            }
        }

        void OnRemoveAmmoItem(IInventoryItem item, int index)
        {
            ImportAmmoItems();
            UpdateTotalBulletCount();
        }

        void OnChangeQuantityItem(IInventoryItem item, int index)
        {
            if (_ammoItem == null)
                return;

            // Only changes to the current ammo item matter; an item that reached zero is removed
            // from the inventory instead of resyncing here.
            if (item.Name == _ammoItem.Name)
            {
                if (!CheckAmmoItemIsEmpty(_ammoItem))
                {
                    UpdateTotalBulletCount();
                }
            }
        }

        void OwnerOnDie()
        {
            // On death the magazine is filled directly, with no timer or reload events; for
            // example a cap of 30 with 12 total leaves 12 loaded.
            if(BulletCount == _weaponData.BulletCount || TotalBulletCount == 0)
                return;
            
            BulletCount = Mathf.Min(_weaponData.BulletCount, TotalBulletCount);

            if (OnChangeAmmo != null)
                OnChangeAmmo.Invoke();
        }
        
        #endregion

        #region Methods

        public void PopAmmo()
        {
            if (_ammoItem == null)
                return;

            SubAmmoItemQuantity();

            // An empty magazine queues a reload after the weapon cooldown rather than at once;
            // with BulletCount already 0 the call still restarts that delay.
            if (BulletCount == 0)
            {
                ReloadByTimeout(_weaponData.Cooldown);
            }
            if (TotalBulletCount == 0)
            {
                CheckAmmoItemIsEmpty(_ammoItem);
            }
        }

        public void Reload()
        {
            // Only when stock exceeds what is loaded; CanReload inside also requires free space.
            if (TotalBulletCount > BulletCount)
            {
                ReloadInternal();
            }
        }

        public void OnChangeAmmoInvoke()
        {
            if (_ammoItems != null)
            {
                // Fills from the total counted before the rescan below, which then clamps
                // BulletCount to the new total.
                BulletCount = Mathf.Min(_weaponData.BulletCount, TotalBulletCount);
            }

            ChangeBackpack();
        }
        
        void ChangeBackpack()
        {
            ImportAmmoItems();
            UpdateTotalBulletCount();

            if (_ammoItem != null)
            {
                ReloadInternal();
            }

            if (OnChangeBullet != null)
                OnChangeBullet.Invoke();

            if (OnChangeAmmo != null)
                OnChangeAmmo.Invoke();
        }

        void SubAmmoItemQuantity()
        {
            if (BulletCount > 0)
            {
                --BulletCount;
                --TotalBulletCount;

                CheckAmmoItemIsEmpty(_ammoItem);

                _ammoItem.Data.ChangeQuantity(-1);
                _owner.Inventory.Ammos.OnChangeItemQuantity(_ammoItem);

                if (OnChangeBullet != null)
                    OnChangeBullet.Invoke();
            }
        }

        bool CheckAmmoItemIsEmpty(IAmmo ammo)
        {
            if (ammo != null && ammo.Quantity == 0)
            {
                _owner.Inventory.Ammos.Remove(ammo);
                return true;
            }
            return false;
        }

        void ImportAmmoItems()
        {
            // Where is deferred, so _ammoItems is re-evaluated against the live inventory on each
            // Sum, while _ammoItem is fixed to the first match at import time.
            _ammoItems = _owner.Inventory.Ammos.GetContainsItems().Where(i => i.Name == _weaponData.BulletName);
            _ammoItem = _ammoItems.FirstOrDefault();
        }

        void UpdateTotalBulletCount()
        {
            int tempTotalBulletCount = _ammoItems.Sum(i => i.Quantity);
            // Loaded rounds are clamped to the stock; for example 20 loaded with 8 total leaves 8,
            // and OnChangeBullet fires only if either count changed.
            int tempBulletCount = Mathf.Min(BulletCount, tempTotalBulletCount);
            if (tempTotalBulletCount != TotalBulletCount || tempBulletCount != BulletCount)
            {
                TotalBulletCount = tempTotalBulletCount;
                BulletCount = tempBulletCount;
                if (OnChangeBullet != null)
                    OnChangeBullet.Invoke();
            }
        }

        void ReloadByTimeout(float cooldown)
        {
            if (CanReload)
            {
                _timeoutOfReload = true;
                _timeCounterOfReload = cooldown;
            }
        }

        void ReloadInternal()
        {
            if (CanReload)
            {
                _reloadInProgress = true;
                _reloadTimer = _weaponData.ReloadTime;

                // Rounds are loaded at once; the timer only drives IsReloading, ReloadProgress and
                // the Done event. For example a cap of 30 with 45 total loads 30.
                BulletCount = Mathf.Min(_weaponData.BulletCount, TotalBulletCount);

                if (OnReload != null)
                    OnReload.Invoke(EReloadState.Start);

                if (OnChangeAmmo != null)
                    OnChangeAmmo.Invoke();

                if (OnChangeBullet != null)
                    OnChangeBullet.Invoke();
            }
        }

        #endregion

        #region ICustomUp

        public void CustomUpdate(float deltaTime)
        {
            if (_reloadInProgress)
            {
                // Decremented before the comparison, so Done fires on the first update that takes
                // the timer below zero.
                if ((_reloadTimer -= deltaTime) < 0)
                {
                    _reloadInProgress = false;

                    if (OnReload != null)
                        OnReload.Invoke(EReloadState.Done);
                }
            }

            if (_timeoutOfReload)
            {
                if ((_timeCounterOfReload -= deltaTime) < 0)
                {
                    _timeoutOfReload = false;
                    // CanReload is rechecked here, so nothing happens if the ammo ran out during
                    // the delay.
                    ReloadInternal();
                }
            }
        }

        public void Dispose()
        {
            _unityEventMediator.UnRegister(this);

            _owner.Inventory.Ammos.OnAddItem -= OnAddAmmoItem;
            _owner.Inventory.Ammos.OnRemoveItem -= OnRemoveAmmoItem;
            _owner.Inventory.Ammos.OnChangeQuantity -= OnChangeQuantityItem;

            _owner.OnDie -= OwnerOnDie;

            OnReload = null;
            OnChangeAmmo = null;
        }

        #endregion
    }
}
