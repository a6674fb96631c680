/*
 * Builds two weapon selector UIs, a default and an alternate one, from prefabs under a given
 * parent, and shows only the one matching the UI layout mode in the shared data. Build resolves
 * its dependencies, creates both selectors hidden, subscribes to shared data changes and applies
 * the current layout at once. Each switch also rebinds IWeaponSelector in the DI container to the
 * visible selector, so later resolves get that instance, and Dispose removes the change
 * subscription.
 */
using System;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using Engine.LBV.Controllers;
using GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Controllers;
using GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Views;
using ShooterEngine.GameCore.Game.Common.EntitiesBuilders.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using ShooterEngine.GameCore.Shared;
using UnityEngine;
using Zenject;

namespace GameCore.Game.Common.EntitiesBuilders.Builders
{
    public class WeaponSelectorBuilder : IWeaponSelectorBuilder, IDisposable
    {
        private const string DefaultSelectorPrefabName = "WeaponSelectorDefault";
        private const string AlternateSelectorPrefabName = "WeaponSelectorAlternate";

        private readonly DiContainer _container;

        /// <summary>
        /// Set by Build rather than the constructor, so these stay null until Build runs.
        /// </summary>
        private IPlayer _localPlayer;
        private SharedData _sharedData;
        private IUnityResourceProvider _resourceProvider;
        private Transform _weaponSelectorParent;
        private IWeaponSelector _defaultSelector;
        private IWeaponSelector _alternateSelector;
        private GameObject _defaultSelectorObject;
        private GameObject _alternateSelectorObject;
        private WeaponSelectorViewDefault _defaultSelectorView;
        private WeaponSelectorViewAlternate _alternateSelectorView;

        public WeaponSelectorBuilder(DiContainer container)
        {
            _container = container;
        }

        /// <summary>
        /// Null until UpdateWeaponSelector first sees one of the two handled layout modes.
        /// </summary>
        public IWeaponSelector CurrentWeaponSelector { get; private set; }

        /// <summary>
        /// Each call instantiates a new pair of selector objects and adds another OnChange handler,
        /// so repeated calls leave the earlier objects and handlers in place.
        /// </summary>
        public void Build(IPlayer localPlayer, Transform weaponSelectorParent)
        {
            _localPlayer = localPlayer;
            _weaponSelectorParent = weaponSelectorParent;

            // Resolved here, not in the constructor, so they come from the container as it stands
            // when Build runs.
            _sharedData = _container.Resolve<SharedData>();
            _resourceProvider = _container.Resolve<IUnityResourceProvider>();

            BuildDefaultSelector();
            BuildAlternateSelector();

            _sharedData.OnChange += UpdateWeaponSelector;

            // Applies the current layout immediately instead of waiting for the first OnChange.
            UpdateWeaponSelector();
        }

        private void BuildDefaultSelector()
        {
            _defaultSelectorObject = UnityEngine.Object.Instantiate(
                _resourceProvider.LoadAsset<GameObject>(DefaultSelectorPrefabName),
                _weaponSelectorParent);
            // Both selector objects start inactive; UpdateWeaponSelector decides which one becomes
            // visible.
            _defaultSelectorObject.SetActive(false);

            _defaultSelectorView = _defaultSelectorObject.GetComponent<WeaponSelectorViewDefault>();
            _defaultSelector =
                new WeaponSelector(_container.Resolve<IWeaponDefaultSelector>());
            _defaultSelector.Bind(_defaultSelectorView);
            // Initialized with the local player and EWeaponTypeView.Default; the alternate builder
            // below passes EWeaponTypeView.Alternative.
            _defaultSelector.Initialize(_localPlayer, EWeaponTypeView.Default);
        }

        private void BuildAlternateSelector()
        {
            _alternateSelectorObject = UnityEngine.Object.Instantiate(
                _resourceProvider.LoadAsset<GameObject>(AlternateSelectorPrefabName),
                _weaponSelectorParent);
            _alternateSelectorObject.SetActive(false);

            _alternateSelectorView = _alternateSelectorObject.GetComponent<WeaponSelectorViewAlternate>();
            _alternateSelector =
                new WeaponSelector(_container.Resolve<IWeaponDefaultSelector>());
            _alternateSelector.Bind(_alternateSelectorView);
            _alternateSelector.Initialize(_localPlayer, EWeaponTypeView.Alternative);
        }

        private void UpdateWeaponSelector()
        {
            // Layout modes other than the two checked here leave both objects, the container
            // binding and CurrentWeaponSelector unchanged.
            if (_sharedData.GameUiLayoutMode == ShooterEngine.GameCore.Game.Common.Enums.EGameUiLayoutMode.UiLayoutDefault)
            {
                _alternateSelectorObject.SetActive(false);

                // Rebind replaces any earlier IWeaponSelector binding, so code resolving
                // IWeaponSelector from now on gets the default selector instance.
                _container.Rebind<IWeaponSelector>().FromInstance(_defaultSelector);

                _defaultSelectorObject.SetActive(true);
                // Called after SetActive(true), so the refresh runs on an active view object.
                _defaultSelector.UpdateView();

                CurrentWeaponSelector = _defaultSelector;
            }
            else if (_sharedData.GameUiLayoutMode == ShooterEngine.GameCore.Game.Common.Enums.EGameUiLayoutMode.UiLayoutAlternate)
            {
                _defaultSelectorObject.SetActive(false);

                _container.Rebind<IWeaponSelector>().FromInstance(_alternateSelector);

                _alternateSelectorObject.SetActive(true);
                _alternateSelector.UpdateView();

                CurrentWeaponSelector = _alternateSelector;
            }
        }
        
        public void Dispose()
        {
            // Relies on Build having run; before that _sharedData is null and this line throws.
            _sharedData.OnChange -= UpdateWeaponSelector;
        }
    }
}
