/*
 * Builds a weapon from the data found by its key. Dispersion, magazine and aim behaviors are
 * chosen by weapon type. The prefab named after the weapon is instantiated, and its weapon and
 * animator views are bound to new controllers. Only a local player's weapon gets the RPC
 * controller, so only that copy sends shot and reload messages; other copies fire locally.
 */
using Engine.Extensions.AudioController.Interfaces;
using Engine.Extensions.Unity.UnityEventMediator.Interfaces;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using Engine.Extensions.Unity.UnityTimeProvider.Interfaces;
using Engine.LBV.Controllers;
using GameCore.Game.Common.Inventory.Weapons.Behaviors.Aim;
using GameCore.Game.Common.Inventory.Weapons.Behaviors.Dispersion;
using GameCore.Game.Common.Inventory.Weapons.Behaviors.Magazine;
using GameCore.Game.Common.Inventory.Weapons.Weapon.Views;
using ShooterEngine.GameCore.Game.Common.CameraControllerSwitcher.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using ShooterEngine.GameCore.Game.Common.HudController.Interfaces;
using ShooterEngine.GameCore.Game.Common.InputController.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Bullets.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Implementations;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Behaviors.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Data;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.Inventory.Weapons.Weapon.Controllers
{
    public class WeaponFactory : IWeaponFactory
    {
        private readonly IWeaponDataProvider _weaponDataProvider;
        private readonly IBulletFactory _bulletFactory;
        private readonly IUnityResourceProvider _resourceProvider;
        private readonly IUnityEventMediator _unityEventMediator;
        private readonly IUnityTimeProvider _timeProvider;
        private readonly IAudioController _audioController;
        private readonly IInputController _inputController;
        private readonly IHudController _hudController;
        private readonly ICameraControllerSwitcher _cameraControllerSwitcher;

        public WeaponFactory(IWeaponDataProvider weaponDataProvider, IBulletFactory bulletFactory, IUnityResourceProvider resourceProvider,
            IUnityEventMediator unityEventMediator, IUnityTimeProvider timeProvider, IAudioController audioController,
            IInputController inputController, IHudController hudController, ICameraControllerSwitcher cameraControllerSwitcher)
        {
            _weaponDataProvider = weaponDataProvider;
            _bulletFactory = bulletFactory;
            _resourceProvider = resourceProvider;
            _unityEventMediator = unityEventMediator;
            _timeProvider = timeProvider;
            _audioController = audioController;
            _inputController = inputController;
            _hudController = hudController;
            _cameraControllerSwitcher = cameraControllerSwitcher;
        }

        public IWeapon CreateWeapon(string weaponKey, ICharacter owner)
        {
            WeaponData weaponData = _weaponDataProvider.GetWeaponData(weaponKey);
            // Non-null only when the owner is local and is an IPlayer. This single value decides
            // the input and HUD dependencies and the RPC setup.
            IPlayer localPlayer = owner.IsLocal ? owner as IPlayer : null;
            // Uses the same Default/Melee test as WeaponView's ray length, so melee weapons get
            // matching magazine, aim and range.
            bool isMelee = weaponData.WeaponType == EWeaponType.Default || weaponData.WeaponType == EWeaponType.Melee;

            // Shotguns use static dispersion. Every other type uses the time-smoothed version,
            // which needs the event mediator and time provider.
            IDispersionBehavior dispersion = weaponData.WeaponType == EWeaponType.Shotgun
                ? (IDispersionBehavior) new StaticDipersion()
                : new TimeSmoothDipersion(_unityEventMediator, _timeProvider);
            // Called before the weapon is built, so dispersion already has its data when Weapon
            // receives it.
            dispersion.SetWeaponData(weaponData);

            var weaponAnimatorController = new WeaponAnimatorController();
            // The inventory entry uses the weapon's name and icon with a count of 1.
            var weapon = new Weapon(owner, weaponData,
                new InventoryItemData(weaponData.WeaponName, weaponData.WeaponIcon, EInventoryItemType.Weapon, 1),
                _bulletFactory, dispersion, isMelee ? (IWeaponMagazine) new MeleeMagazine(weaponData) : new DefaultMagazine(owner, weaponData, _unityEventMediator),
                weaponAnimatorController, isMelee ? new NothingWeaponAimBehavior() : CreateAimBehavior(weaponData.WeaponType, localPlayer != null),
                _timeProvider, _audioController);

            // The asset loaded must have the same name as WeaponName.
            GameObject weaponView = Object.Instantiate(_resourceProvider.LoadAsset<GameObject>(weaponData.WeaponName));
            weapon.Bind(weaponView.AddComponent<WeaponView>());
            // On an active object, AddComponent runs each view's Awake at once, so WeaponView's
            // component lookups finish before Bind hands it a binder.
            weaponAnimatorController.Bind(weaponView.AddComponent<WeaponAnimatorView>());

            if (localPlayer != null)
            {
                // Skipped for remote owners, so their weapon views never get an RPC controller.
                weapon.SetRpcController(localPlayer.NetworkContainer.NetworkRpcController);
            }

            return weapon;
        }

        private IWeaponAimBehavior CreateAimBehavior(EWeaponType weaponType, bool isLocalPlayer)
        {
            if (weaponType == EWeaponType.Sniper)
            {
                // Remote snipers get the sniper behavior with null input, HUD and camera switcher.
                return isLocalPlayer
                    ? new SniperWeaponAimBehavior(_inputController, _hudController, _cameraControllerSwitcher)
                    : new SniperWeaponAimBehavior(null, null, null);
            }

            // Every non-melee, non-sniper type gets normal aim. Only the local player's copy has a
            // HUD.
            return new NormalWeaponAimBehavior(isLocalPlayer ? _hudController : null);
        }
    }
}
