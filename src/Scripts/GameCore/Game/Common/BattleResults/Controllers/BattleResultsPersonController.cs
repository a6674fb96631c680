/*
 * Stages an offline copy of the local player for the battle results screen. Show disconnects from
 * Photon, switches to offline mode, builds a player view and model, attaches the weapon last
 * reported for the tracked player, and moves the main camera to a random airplane spawn point. A
 * binder connects the controller to the screen logic: shot presses come in through it, and Show
 * and Close events go out through it. BinderInitialize must run before Show or Close, because both
 * use the binder.
 */
using GameCore.Game.Common.Characters.Avatars.Views;
using GameCore.Game.Common.Characters.Enums;
using GameCore.Game.Common.Inventory.Weapons.Components;

using ShooterEngine.GameCore.Game.Common.BattleResults.Enums;
using ShooterEngine.GameCore.Game.Common.BattleResults.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Player;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces.Builders;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces.Factories;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using ShooterEngine.GameCore.Game.Common.SpawnPoints.Interfaces;
using ShooterEngine.GameCore.Shared;

using QuickPool;

using UnityEngine;

using Engine.LBV.Interfaces;

using ShotFlashHolder = ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Components.ShotFlashHolder;

namespace GameCore.Game.Common.BattleResults.Controllers
{
    public class BattleResultsPersonController : IBattleResultsPerson
    {
        #region Constants

        /// <summary>
        /// Starting weapon name when no weapon change has been reported. ShotButtonPress compares
        /// against it to choose a fist animation over a weapon animation.
        /// </summary>
        private const string DefaultWeaponName   = "Fistattack";
        private const string ShotAnimationName   = "Fire";
        private const string LayerNameForCamera  = "Player";
        #endregion

        #region Fields

        private readonly IPlayerViewsFactory _playerViewsFactory;
        private readonly IPlayerBuilder      _playerBuilder;
        private readonly IInventoryItemFactory _inventoryItemFactory;
        private readonly ISpawnPointProviderWalkingCamera _pointWalkingProvider;
        private readonly SharedData          _sharedData;
        /// <summary>
        /// Overwritten by the subscription made in Initialize. CreateWeapon uses this one value
        /// both as the factory weapon name and as the pool key.
        /// </summary>
        private          string              _currentWeaponName = DefaultWeaponName;
        /// <summary>
        /// Makes a second Show call a no-op until Close resets it, so only one staged player exists
        /// at a time.
        /// </summary>
        private          bool                _isShow;

        private IPlayer               _player;
        private Animator              _currentWeaponAnimator;
        private ShotFlashHolder       _currentWeaponShotFlashHolder;
        private IBinder<EBattleResultsPersonLogicUnit> _binder;
        #endregion

        #region Class lifecycle

        public BattleResultsPersonController
        (
            IPlayerViewsFactory playerViewsFactory,
            SharedData          sharedData,
            IPlayerBuilder      playerBuilder,
            IInventoryItemFactory inventoryItemFactory,
            ISpawnPointProviderWalkingCamera providerWalkingCamera
        )
        {
            _playerViewsFactory = playerViewsFactory;
            _sharedData = sharedData;
            _playerBuilder = playerBuilder;
            _inventoryItemFactory = inventoryItemFactory;
            _pointWalkingProvider = providerWalkingCamera;
        }

        #endregion

        #region IBattleResultsPerson implementation

        public void BinderInitialize(IBinder<EBattleResultsPersonLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(EBattleResultsPersonLogicUnit.ShotButtonPress, ShotButtonPress);
        }
    
        public void Initialize(IPlayer player)
        {
            // Records each weapon the given player switches to, so the next Show spawns that
            // weapon instead of the fist default.
            player.WeaponsContainer.OnChangeCurrentWeapon += weapon => { _currentWeaponName = weapon; };
        }

        public void Show()
        {
            if(_isShow)
                return;

            // The disconnect comes before offline mode is set, and all the staging below then runs
            // with offlineMode on.
            PhotonNetwork.Disconnect();
            PhotonNetwork.offlineMode = true;
            
            // The order matters: CreateWeapon needs the _player built here for the factory call,
            // the weapon pivot and the inventory push.
            CreatePlayer();
            CreateWeapon();
            SetCameraToWalkingPoint();
            
            _isShow = true;
        }
        
        public void Close()
        {
            // The null-conditional covers Close being called before any Show.
            _player?.Dispose();
            _player = null;
            _isShow = false;
            
            _binder.InvokeEvent(EBattleResultsPersonLogicUnit.Close, null);
        }

        #endregion

        #region Private methods

        private void CreatePlayer()
        {
            GameObject localPlayerView = _playerViewsFactory.CreateLocalViewGameObject(_sharedData.SkinName);
            
            _player = _playerBuilder.BuildLocalPlayer(_sharedData.PlayerNickname, localPlayerView);
            
            // Gravity is turned off so the Rigidbody does not pull the staged figure down, and the
            // local avatar controller component is disabled.
            Rigidbody playerRigidbody = localPlayerView.GetComponent<Rigidbody>();
            AvatarControllerLocalView playerAvatarControllerView = localPlayerView.GetComponent<AvatarControllerLocalView>();
            
            playerRigidbody.useGravity = false;
            
            playerAvatarControllerView.enabled = false;

            _binder.InvokeEvent(EBattleResultsPersonLogicUnit.Show, localPlayerView);

            // The look point is 100 units straight ahead of the view. For example, a view at the
            // origin facing +Z looks at (0, 0, 100).
            Vector3 pointLook = localPlayerView.transform.position + localPlayerView.transform.forward * 100f;

            _player.Model.SetPosition(localPlayerView.transform.position, true);
            _player.Model.SetHp(100);
            _player.Model.SetLookPoint(pointLook);
        }

        private void CreateWeapon()
        {
            IWeapon playerWeapon = _inventoryItemFactory.CreateWeapon(_player, _currentWeaponName);
            // The visual object comes from the pool under the same name as the weapon. It is
            // parented to the third-person pivot with a zeroed local position and rotation, so it
            // sits exactly on the pivot, and its hands object is hidden.
            GameObject weaponObject = PoolsManager.Spawn(_currentWeaponName, Vector3.zero, Quaternion.identity);
            
            weaponObject.transform.SetParent(_player.AvatarTransformPoints.GetTransformByKey(ETransformPointKeys.ThirdPersonWeaponPivot.ToString()));
            weaponObject.transform.localPosition = Vector3.zero;
            weaponObject.transform.localEulerAngles = Vector3.zero;
            weaponObject.GetComponent<WeaponPoints>().GetHands().SetActive(false);
            
            // The first Animator and ShotFlashHolder found in the hierarchy are cached for
            // ShotButtonPress. Either may be null, and ShotButtonPress handles that with ?.
            _currentWeaponAnimator = weaponObject.GetComponentInChildren<Animator>();
            _currentWeaponShotFlashHolder = weaponObject.GetComponentInChildren<ShotFlashHolder>();
            
            // The weapon is pushed into the inventory before the animation controller is told that
            // the weapon changed.
            _player.Inventory.Weapons.Push(playerWeapon);
            _player.AvatarAnimationController.OnWeaponChange();

            SetLayerChildren(weaponObject);
        }

        /// <summary>
        /// Moves skinned-mesh and sprite renderer objects onto the "Player" layer. The sprite
        /// search also includes inactive children, while the skinned-mesh search covers only active
        /// ones.
        /// </summary>
        private static void SetLayerChildren(GameObject weaponObject)
        {
            int layerCamera = LayerMask.NameToLayer(LayerNameForCamera);
            
            SkinnedMeshRenderer[] skinnedMeshRenderers = weaponObject.GetComponentsInChildren<SkinnedMeshRenderer>();

            foreach (SkinnedMeshRenderer skinnedMesh in skinnedMeshRenderers)
            {
                skinnedMesh.gameObject.layer = layerCamera;
            }

            SpriteRenderer[] spriteMfeshRenderers = weaponObject.GetComponentsInChildren<SpriteRenderer>(true);

            foreach (SpriteRenderer skinnedMesh in spriteMfeshRenderers)
            {
                skinnedMesh.gameObject.layer = layerCamera;
            }
        }

        /// <summary>
        /// The binder's argument is ignored. This assumes Show has already built _player, since the
        /// fist branch uses it without a null check.
        /// </summary>
        private void ShotButtonPress(object someObject)
        {
            if (_currentWeaponName == DefaultWeaponName)
            {
                _player.AvatarAnimationController.PlayAnimation(EAnimationType.FistAttack);
            }
            else
            {
                _currentWeaponAnimator?.Play(ShotAnimationName);
                _currentWeaponShotFlashHolder?.ShotFlashStart();
            }
        }

        private void SetCameraToWalkingPoint()
        {
            // The spawn point's position and rotation are copied straight onto the main camera.
            SpawnPointInfo spawnPoint = _pointWalkingProvider.GetRandomAirplaneSpawnPoint();
            
            Camera.main.transform.position = spawnPoint.Position;
            Camera.main.transform.rotation = spawnPoint.Rotation;
        }

        #endregion
        /// <summary>
        /// Unlike Close, this only disposes the player: it neither resets _isShow nor raises the
        /// Close event.
        /// </summary>
        public void Dispose()
        {
            _player?.Dispose();
        }
    }
}
