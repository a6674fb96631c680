/*
 * Runs one weapon's local and replicated shots, its reaction to reloads and its view updates,
 * sending each visual request to a binder as an EWeaponLogicUnit event. The constructor links the
 * aim behavior to this weapon and subscribes to the magazine's reload event, and Dispose undoes
 * that subscription. BinderInitialize must run before any method that uses _binder, since none of
 * them checks it for null. ShotToCameraDirection and ShotToWeaponDirection build one bullet per
 * pellet, record the shot time and take one round from the magazine. NetworkShot replays a shot
 * from a given position, direction and time, and leaves the magazine and cooldown untouched.
 */
using System;
using Engine.Extensions.AudioController.Interfaces;
using Engine.Extensions.Unity.UnityTimeProvider.Interfaces;
using Engine.LBV.Interfaces;
using Network.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Bullets.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Implementations;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Behaviors.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Data;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.Inventory.Weapons.Weapon.Controllers
{
    public class Weapon : AbstractInventoryItem, IWeapon
    {
        public ICharacter Owner { get; }
        public WeaponData WeaponData { get; }
        public IWeaponAnimatorController WeaponAnimatorController { get; }
        public IWeaponMagazine WeaponMagazine { get; }
        public IWeaponAimBehavior AimBehavior { get; }

        /// <summary>
        /// Set only when the owner is local and is an IPlayer, and null otherwise; it gates the
        /// reload sound and the sniper camera kick.
        /// </summary>
        private readonly IPlayer _player;
        private readonly IBulletFactory _bulletFactory;
        private readonly IUnityTimeProvider _timeProvider;
        private readonly IDispersionBehavior _dispersionBehavior;
        private readonly IAudioController _audioController;
        /// <summary>
        /// Time of the latest local shot, read by GetShootAvailable; it starts at 0, so the first
        /// shot waits until the provider's Time reaches Cooldown.
        /// </summary>
        private float _lastShotTime;

        private IBinder<EWeaponLogicUnit> _binder;
        private AudioSource _reloadAudioSource;

        public bool Selected { get; private set; }
        public bool Visible { get; private set; }

        public event Action OnShot;

        public Weapon(ICharacter owner, WeaponData weaponData, IInventoryItemData inventoryItemData,
            IBulletFactory bulletFactory, IDispersionBehavior dispersionBehavior, IWeaponMagazine weaponMagazine,
            IWeaponAnimatorController weaponAnimatorController, IWeaponAimBehavior weaponAimBehavior,
            IUnityTimeProvider timeProvider, IAudioController audioController) : base(inventoryItemData)
        {
            Owner = owner;
            WeaponData = weaponData;
            WeaponMagazine = weaponMagazine;
            WeaponAnimatorController = weaponAnimatorController;
            AimBehavior = weaponAimBehavior;
            _bulletFactory = bulletFactory;
            _dispersionBehavior = dispersionBehavior;
            _timeProvider = timeProvider;
            _audioController = audioController;
            // Gives the aim behavior its back-reference before anything else can ask it to aim.
            AimBehavior.SetWeapon(this);
            WeaponMagazine.OnChangeAmmoInvoke();
            // Removed in Dispose; otherwise the magazine would keep calling into a disposed
            // weapon.
            WeaponMagazine.OnReload += WeaponMagazineReload;

            if (Owner.IsLocal && Owner is IPlayer)
            {
                _player = Owner as IPlayer;
            }
        }

        public void BinderInitialize(IBinder<EWeaponLogicUnit> binder)
        {
            _binder = binder;
        }

        public void SetRotationToPosition(Vector3 position)
        {
            _binder.InvokeEvent(EWeaponLogicUnit.SetLookAtPosition, position);
        }

        public void SetVisible(bool visible)
        {
            Visible = visible;
            _binder.InvokeEvent(EWeaponLogicUnit.SetVisible, visible);
        }

        public void SetVisibleHands(bool visible)
        {
            _binder.InvokeEvent(EWeaponLogicUnit.SetVisibleHands, visible);
        }

        public void SetHandsMaterial(Material material)
        {
            _binder.InvokeEvent(EWeaponLogicUnit.SetHandsMaterial, material);
        }

        public void SetSelectedState(bool state)
        {
            Selected = state;
        }

        public void SetRpcController(INetworkRPCController networkRpcController)
        {
            _binder.InvokeEvent(EWeaponLogicUnit.SetRpcController, networkRpcController);
        }

        public void SetParent(Transform parentTransform)
        {
            _binder.InvokeEvent(EWeaponLogicUnit.SetParent, parentTransform);
        }

        public void SetViewportShotValues(Vector2 values)
        {
            _binder.InvokeEvent(EWeaponLogicUnit.SetViewportShotValues, values);
        }

        /// <summary>
        /// All three conditions must hold: with Cooldown 0.5 and a last shot at 10.0 this is false
        /// until Time reaches 10.5, and also false while reloading or with no bullets left. The
        /// shot methods don't check this themselves.
        /// </summary>
        public bool GetShootAvailable()
        {
            return _timeProvider.Time >= _lastShotTime + WeaponData.Cooldown &&
                   !WeaponMagazine.IsReloading &&
                   WeaponMagazine.TotalBulletCount > 0;
        }

        private IBullet CreateLocalBullet()
        {
            var bullet = _bulletFactory.CreateBullet(WeaponData.BulletName);

            // The callback captures this bullet, so the impact sound plays wherever the bullet is
            // when it collides; an empty sound name plays nothing.
            bullet.SetOnCollisionCallback(() =>
            {
                if (!string.IsNullOrEmpty(WeaponData.SoundBulletImpact))
                {
                    _audioController.AudioController3D.PlayOneSound(WeaponData.SoundBulletImpact, bullet.Position);
                }
            });

            // Dispersion is optional. Shoot runs before CalculateDispersion for every pellet, so
            // an 8-pellet shot advances the dispersion state eight times.
            if (_dispersionBehavior != null)
            {
                _dispersionBehavior.Shoot();
                bullet.Dispersion = _dispersionBehavior.CalculateDispersion();
            }

            return bullet;
        }

        /// <summary>
        /// On Start, the 2D reload sound plays only for a local player's selected weapon. The audio
        /// source is fetched once and reused on later reloads, while the binder and animator are
        /// told in every case. On Done the animator triggers are reset, and other states are
        /// ignored.
        /// </summary>
        private void WeaponMagazineReload(EReloadState reloadState)
        {
            if (reloadState == EReloadState.Start)
            {
                if (_player != null)
                {
                    if (Selected)
                    {
                        if (_reloadAudioSource == null)
                        {
                            _reloadAudioSource = _audioController.AudioController2D.GetAudioSource(WeaponData.SoundReload);
                        }

                        _reloadAudioSource?.Play();
                    }
                }

                _binder.InvokeEvent(EWeaponLogicUnit.Reload, null);
                WeaponAnimatorController?.Reload();
            }
            else if (reloadState == EReloadState.Done)
            {
                WeaponAnimatorController?.ResetTriggers();
            }
        }

        public void ShotToCameraDirection()
        {
            OnShot?.Invoke();
            WeaponAnimatorController?.Shot();

            _audioController.AudioController3D.PlayOneSound(WeaponData.SoundShot, Owner.Model.Position);

            // Every pellet stamps the same Time into _lastShotTime.
            for (var i = 0; i < WeaponData.PelletsCount; i++)
            {
                var bullet = CreateLocalBullet();
                bullet.InitializationLogic(Owner.Id, WeaponData.Damage, WeaponData);
                _lastShotTime = _timeProvider.Time;
                
                _binder.InvokeEvent(EWeaponLogicUnit.ShotToCameraDirection, bullet);
            }

            // Runs once after the loop, so a multi-pellet shot uses a single round.
            WeaponMagazine.PopAmmo();

            // This checks the owner's current weapon, not this WeaponData, and the kick needs a
            // local owner that is aiming.
            if (Owner.IsLocal && AimBehavior.AimState && Owner.WeaponsContainer.CurrentWeapon.WeaponData.WeaponType == EWeaponType.Sniper)
            {
                _player?.AvatarsContainer.AvatarCameraController.ShotUp();
            }
        }

        /// <summary>
        /// Same sequence as ShotToCameraDirection with a different binder event and no camera kick.
        /// </summary>
        public void ShotToWeaponDirection()
        {
            OnShot?.Invoke();
            WeaponAnimatorController?.Shot();

            _audioController.AudioController3D.PlayOneSound(WeaponData.SoundShot, Owner.Model.Position);

            for (var i = 0; i < WeaponData.PelletsCount; i++)
            {
                var bullet = CreateLocalBullet();
                bullet.InitializationLogic(Owner.Id, WeaponData.Damage, WeaponData);
                _lastShotTime = _timeProvider.Time;
                
                _binder.InvokeEvent(EWeaponLogicUnit.ShotToWeaponDirection, bullet);
            }

            WeaponMagazine.PopAmmo();
        }

        /// <summary>
        /// No animator, no cooldown and no ammo change. These bullets get no dispersion, and the
        /// impact callback is attached only when a sound name exists. Every pellet's
        /// NetworkShotData shares the same position, direction and time.
        /// </summary>
        public void NetworkShot(Vector3 position, Vector3 direction, double shotTime)
        {
            OnShot?.Invoke();
            _audioController.AudioController3D.PlayOneSound(WeaponData.SoundShot, Owner.Model.Position);

            for (var i = 0; i < WeaponData.PelletsCount; i++)
            {
                var bullet = _bulletFactory.CreateBullet(WeaponData.BulletName);
                bullet.InitializationLogic(Owner.Id, WeaponData.Damage, WeaponData);

                if (!string.IsNullOrEmpty(WeaponData.SoundBulletImpact))
                {
                    bullet.SetOnCollisionCallback(() =>
                    {
                        _audioController.AudioController3D.PlayOneSound(WeaponData.SoundBulletImpact, bullet.Position);
                    });
                }

                var shotData = new NetworkShotData()
                {
                    Position = position,
                    Direction = direction,
                    Bullet = bullet,
                    ShotTime = shotTime
                };

                _binder.InvokeEvent(EWeaponLogicUnit.NetworkShot, shotData);
            }
        }

        public override void Dispose()
        {
            // The source exists only if a reload sound was ever played, and it is handed back to
            // the 2D controller.
            if (_reloadAudioSource != null)
            {
                _audioController.AudioController2D.ReturnAudioSource(_reloadAudioSource);
            }

            _binder.InvokeEvent(EWeaponLogicUnit.Dispose, null);
            
            _dispersionBehavior?.Dispose();
            // Unsubscribes before disposing the magazine, so a reload event raised during its
            // disposal doesn't reach this weapon.
            WeaponMagazine.OnReload -= WeaponMagazineReload;
            WeaponMagazine.Dispose();
            OnShot = null;
        }
    }
}
