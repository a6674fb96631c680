/*
 * Wires a player's first- and third-person camera controllers, plus an airplane camera, into a
 * shared switcher, and reconfigures the player and HUD whenever the switcher changes camera. The
 * GameObject overload of BuildCameraControllerSwitcher builds both avatar controllers from the
 * view's AvatarTransformPoints and the main camera, registers them by type, and subscribes to
 * player spawn and weapon events. The airplane overload only registers the airplane's camera
 * controller. Initialize must run before the GameObject overload, because its subscriptions read
 * _player. Each OnChangeCamera event runs one switch handler that sets avatar visibility, weapon
 * states, direction calibration, crosshair anchors and the near-camera value, and records the
 * active controller for OnPlayerDispose to detach.
 */
using System;
using GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Controllers;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Views;
using ShooterEngine.GameCore.Game.Common.CameraControllerSwitcher.Interfaces;
using ShooterEngine.GameCore.Game.Common.CameraControllerSwitcher.Interfaces.Builders;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces.Factories;
using ShooterEngine.GameCore.Game.Common.HudController.Interfaces;
using ShooterEngine.GameCore.Game.Survival.Landing.Airplane.Interfaces;
using ShooterEngine.GameCore.Game.Common.CameraControllerSwitcher.Enums;
using ShooterEngine.GameCore.Game.Common.HudController.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.CameraControllerSwitcher.Controllers.Builders
{
    public class CameraControllerSwitcherBuilder : ICameraControllerSwitcherBuilder, IDisposable
    {
        /// <summary>
        /// Direction calibration used in third person; the first-person handler sets it to 0
        /// instead.
        /// </summary>
        private const float DefaultPlayerDirectionCalibration = 0.08f;
        /// <summary>
        /// Near-camera values passed to SetNearCamera; the first-person value is also reused for
        /// the airplane camera.
        /// </summary>
        private const float NearFirstPersoneCamera = 0.15f;
        private const float NearThirdPersoneCamera = 2f;
        
        /// <summary>
        /// These viewport points feed the weapon update states and anchor the crosshair: (0.5, 0.5)
        /// is screen center, and the third-person point sits slightly left of center at x = 0.455.
        /// </summary>
        private static readonly Vector2 FirstPersonViewportShot = new Vector2(0.5f, 0.5f);
        private static readonly Vector2 ThirdPersonViewportShot = new Vector2(0.455f, 0.5f);
        
        /// <summary>
        /// Reapplied to the avatar camera controller on every switch to third person.
        /// </summary>
        private static readonly Vector3 CameraStandartOffset = new Vector3(1f, 0.5f, -5);

        private readonly ICameraControllerSwitcher _cameraControllerSwitcher;
        private readonly IHudController _hudController;
        private readonly IPlayerViewsFactory _playerViewsFactory;

        /// <summary>
        /// Set by Initialize; the builder and every switch handler except the airplane one
        /// dereference it.
        /// </summary>
        private IPlayer _player;
        /// <summary>
        /// Set only by the airplane overload and read by OnAirplaneCameraCameraSwitch, so
        /// AirplaneCamera must not be selected before that overload runs.
        /// </summary>
        private IAirplaneController _airplaneController;

        private IAvatarCameraController _firstPersonController;
        private IAvatarCameraController _thirdPersonController;

        /// <summary>
        /// The controller configured by the last switch handler; stays null until the first switch,
        /// which is why OnPlayerDispose uses null-conditional calls.
        /// </summary>
        private ICameraController _currentCameraController;

        private WeaponFirstPersonCameraUpdateStates _firstPerson;
        private WeaponThirdPersonCameraUpdateStates _thirdPerson;

        public CameraControllerSwitcherBuilder(ICameraControllerSwitcher cameraControllerSwitcher,
            IHudController hudController, IPlayerViewsFactory playerViewsFactory)
        {
            _cameraControllerSwitcher = cameraControllerSwitcher;
            _hudController = hudController;
            _playerViewsFactory = playerViewsFactory;

            // Subscribed here, so every camera change on the switcher reaches this builder until
            // Dispose removes the handler.
            _cameraControllerSwitcher.OnChangeCamera += OnChangeCameraController;
        }

        public void Initialize(IPlayer player)
        {
            _player = player;
            // OnPlayerDispose removes this subscription itself.
            _player.OnDispose += OnPlayerDispose;
        }

        public ICameraControllerSwitcher BuildCameraControllerSwitcher(GameObject playerView)
        {
            var transformPoints = playerView.GetComponent<AvatarTransformPoints>();
            // Camera.main is the camera tagged MainCamera; both controllers drive this same camera
            // object.
            var camera = Camera.main.gameObject;
            
            // Both controllers are registered before any spawn, so the spawn handler below can
            // select FirstPerson.
            BuildFirstPersonCameraController(transformPoints, camera);
            BuildThirdPersonCameraController(transformPoints, camera);

            // These handlers are lambdas and are never removed; each call of this overload adds
            // another set. Every spawn selects first person as the starting view.
            _player.OnSpawn += () =>
            {
                _cameraControllerSwitcher.SetCameraController(ECameraControllerType.FirstPerson);
            };

            // A change of the current weapon also notifies the animation controller, while adding
            // or removing an item only refreshes weapon states.
            _player.WeaponsContainer.OnChangeCurrentWeapon += weaponKey =>
            {
                OnWeaponChange();
                _player.AvatarsContainer.AvatarAnimationController.OnWeaponChange();
            };

            _player.Inventory.Weapons.OnAddItem += (item, index) =>
            {
                OnWeaponChange();
            };

            _player.Inventory.Weapons.OnRemoveItem += (item, index) =>
            {
                OnWeaponChange();
            };

            return _cameraControllerSwitcher;
        }

        /// <summary>
        /// Ignores playerView, builds no avatar controllers and subscribes to no player events.
        /// </summary>
        public ICameraControllerSwitcher BuildCameraControllerSwitcher(IAirplaneController airplaneController, GameObject playerView)
        {
            _airplaneController = airplaneController;
            _cameraControllerSwitcher.Add(ECameraControllerType.AirplaneCamera, airplaneController.AirplaneCameraController);
            return _cameraControllerSwitcher;
        }

        private void BuildThirdPersonCameraController(AvatarTransformPoints transformPoints, GameObject camera)
        {
            _thirdPerson = new WeaponThirdPersonCameraUpdateStates(ThirdPersonViewportShot);
            _thirdPersonController = _playerViewsFactory.CreateAvatarThirdPersonCameraController(transformPoints, camera);
            _cameraControllerSwitcher.Add(ECameraControllerType.ThirdPerson, _thirdPersonController);
        }

        private void BuildFirstPersonCameraController(AvatarTransformPoints transformPoints, GameObject camera)
        {
            _firstPerson = new WeaponFirstPersonCameraUpdateStates(FirstPersonViewportShot);
            _firstPersonController = _playerViewsFactory.CreateAvatarFirstPersonCameraController(transformPoints, camera);
            _cameraControllerSwitcher.Add(ECameraControllerType.FirstPerson, _firstPersonController);
        }

        /// <summary>
        /// Any other type falls through with no change and leaves _currentCameraController as it
        /// was.
        /// </summary>
        private void OnChangeCameraController(ECameraControllerType controllerType)
        {
            switch (controllerType)
            {
                case ECameraControllerType.FirstPerson:
                    OnFirstPersonCameraSwitch();
                    break;
                case ECameraControllerType.ThirdPerson:
                    OnThirdPersonCameraSwitch();
                    break;
                case ECameraControllerType.AirplaneCamera:
                    OnAirplaneCameraCameraSwitch();
                    break;
            }
        }

        /// <summary>
        /// The avatar's camera controller is swapped first, so the current weapon's aim behavior
        /// reads AvatarCameraController after the swap.
        /// </summary>
        private void OnFirstPersonCameraSwitch()
        {
            _player.AvatarsContainer.SetAvatarCameraController(_firstPersonController);
            // The avatar model is hidden in first person and shown in third person.
            _player.AvatarsContainer.AvatarController.SetVisible(false);
            
            // Switching uses equipped items, while OnWeaponChange uses contained items.
            _firstPerson.UpdateWeaponsStates(_player.Inventory.Weapons.GetEquipedItems());
            _player.WeaponsContainer.CurrentWeapon?.AimBehavior.SetAvatarCameraController(_player.AvatarsContainer.AvatarCameraController);
            
            _player.SetCameraControllerType(ECameraControllerType.FirstPerson);
            _player.AvatarsContainer.AvatarController.SetDirectionCalibrationValue(0);
            
            _player.AvatarsContainer.AvatarAnimationController.OnWeaponChange();
            
            // Anchor min and max are the same point and the anchored position is zero, so the
            // crosshair and hit marker sit exactly on the viewport shot point.
            _hudController.SetElementAnchors(EHudControllerElement.Crosshire, FirstPersonViewportShot,
                FirstPersonViewportShot);
            _hudController.SetElementAnchors(EHudControllerElement.CrosshireHit, FirstPersonViewportShot,
                FirstPersonViewportShot);
            _hudController.SetElementAnchoredPosition(EHudControllerElement.Crosshire, Vector2.zero);
            _hudController.SetElementAnchoredPosition(EHudControllerElement.CrosshireHit, Vector2.zero);
            
            _firstPersonController.SetNearCamera(NearFirstPersoneCamera);
            _currentCameraController = _firstPersonController;
        }

        private void OnThirdPersonCameraSwitch()
        {
            _player.AvatarsContainer.SetAvatarCameraController(_thirdPersonController);
            _player.AvatarsContainer.AvatarController.SetVisible(true);
            _thirdPerson.UpdateWeaponsStates(_player.Inventory.Weapons.GetEquipedItems());
            _player.WeaponsContainer.CurrentWeapon?.AimBehavior.SetAvatarCameraController(_player.AvatarsContainer.AvatarCameraController);
            
            _player.SetCameraControllerType(ECameraControllerType.ThirdPerson);
            _player.AvatarsContainer.AvatarController.SetDirectionCalibrationValue(DefaultPlayerDirectionCalibration);
            
            _player.AvatarsContainer.AvatarCameraController.SetCameraOffsets(CameraStandartOffset);
            _player.AvatarsContainer.AvatarAnimationController.OnWeaponChange();
            
            _hudController.SetElementAnchors(EHudControllerElement.Crosshire, ThirdPersonViewportShot,
                ThirdPersonViewportShot);
            _hudController.SetElementAnchors(EHudControllerElement.CrosshireHit, ThirdPersonViewportShot,
                ThirdPersonViewportShot);
            _hudController.SetElementAnchoredPosition(EHudControllerElement.Crosshire, Vector2.zero);
            _hudController.SetElementAnchoredPosition(EHudControllerElement.CrosshireHit, Vector2.zero);
            
            _thirdPersonController.SetNearCamera(NearThirdPersoneCamera);
            _currentCameraController = _thirdPersonController;
        }

        /// <summary>
        /// Parents the airplane camera to the airplane's transform, copies that transform's euler
        /// angles, and enables late update; the avatar and HUD are left untouched.
        /// </summary>
        private void OnAirplaneCameraCameraSwitch()
        {
            _airplaneController.AirplaneCameraController.SetCameraParent(_airplaneController.CameraTransformParent);
            _airplaneController.AirplaneCameraController.SetRotation(_airplaneController.CameraTransformParent.eulerAngles);
            _airplaneController.AirplaneCameraController.SetNearCamera(NearFirstPersoneCamera);
            _airplaneController.AirplaneCameraController.SetLateUpdateState(true);
            _currentCameraController = _airplaneController.AirplaneCameraController;
        }

        private void OnWeaponChange()
        {
            // Any type other than FirstPerson, AirplaneCamera included, updates the third-person
            // states; for example, picking up a weapon while in the airplane refreshes
            // _thirdPerson.
            if (_cameraControllerSwitcher.CurrentType == ECameraControllerType.FirstPerson)
                _firstPerson.UpdateWeaponsStates(_player.Inventory.Weapons.GetContainsItems());
            else
                _thirdPerson.UpdateWeaponsStates(_player.Inventory.Weapons.GetContainsItems());
            
            _player.WeaponsContainer.CurrentWeapon?.AimBehavior.SetAvatarCameraController(_player.AvatarsContainer.AvatarCameraController);
        }

        /// <summary>
        /// Turns off late update on the active controller and passes it a null parent, then
        /// unsubscribes so this runs once per Initialize.
        /// </summary>
        private void OnPlayerDispose()
        {
            _currentCameraController?.SetLateUpdateState(false);
            _currentCameraController?.SetCameraParent(null);
            _player.OnDispose -= OnPlayerDispose;
        }
        
        /// <summary>
        /// Removes only the switcher subscription; the player event lambdas stay attached.
        /// </summary>
        public void Dispose()
        {
            _cameraControllerSwitcher.OnChangeCamera -= OnChangeCameraController;
        }
    }
}
