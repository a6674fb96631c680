/*
 * Shows a kill camera when the local player dies. OnDie picks an icon and weapon name from the
 * damage type and switches to the following camera. For bullet kills it also aims the camera at a
 * helper transform in front of the killer and sends the kill text and icon to the bound view.
 * After three seconds a coroutine starts a long screen fade if the round is still running, and the
 * fade's callback restores the player's camera and hides the view. Initialize and BinderInitialize
 * must run before OnDie, and the IsShowing flag lets StopAndHide cancel a pending finish.
 */
using Engine.Extensions.Unity.UnityApi.Interfaces;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using Engine.LBV.Interfaces;
using Engine.PluginWrappers.Localization.Interfaces;
using GameCore.Game.Common.Characters.Enums;
using ShooterEngine.General.ScreenFade.Interfaces;
using ShooterEngine.GameCore.Game.Common.CameraControllerSwitcher.Enums;
using ShooterEngine.GameCore.Game.Common.CameraControllerSwitcher.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using ShooterEngine.GameCore.Game.Common.FollowingCamera.Interfaces;
using ShooterEngine.GameCore.Game.Common.GameRound.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Data;
using ShooterEngine.GameCore.Game.Common.KillCamera.Enum;
using ShooterEngine.GameCore.Game.Common.KillCamera.Interface;
using ShooterEngine.GameCore.Game.Common.SpawnPoints.Interfaces;
using System;
using System.Collections;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.KillCamera.Controller
{
    public class KillCameraController : IKillCameraController, ILogic<EKillCameraLogicUnit>
    {
        /// <summary>
        /// Seconds the kill camera stays up before the fade starts; WaitPause uses it as a
        /// WaitForSeconds duration, so Unity's time scale applies.
        /// </summary>
        private const float TimeShowKillCamera = 3;

        private const string PlayerKillBarrelIconPath = "GameEventsInfoIcons/PlayerKillBarrel";
        private const string PlayerKillDeathAreaIconPath = "GameEventsInfoIcons/PlayerKillDeathArea";

        /// <summary>
        /// Half a turn about Y, so a target placed 5 units along the killer point's forward axis
        /// looks back toward that point.
        /// </summary>
        private static readonly Quaternion FollowLocalRotation = Quaternion.Euler(0, 180, 0);
        private static readonly Vector3 FollowLocalOffset = new Vector3(0, 0.5f, 5);

        private readonly ICameraControllerSwitcher _cameraSwitcher;
        private readonly ICharactersStorage _charactersStorage;
        private readonly IGameRoundController _gameRoundController;
        private readonly IScreenFadeController _screenFadeController;
        private readonly ITranslator _translator;
        private readonly IUnityAPI _unityAPI;
        private readonly IUnityResourceProvider _resourceProvider;
        private readonly IFollowingCamera _followingCamera;

        /// <summary>
        /// Set by Initialize; BeginShow detaches this player's avatar camera and FinishShow
        /// reattaches it.
        /// </summary>
        private IPlayer _player;

        private IBinder<EKillCameraLogicUnit> _binder;

        /// <summary>
        /// True from BeginShow until FinishShow or StopAndHide; the delayed callback checks it, so
        /// after StopAndHide neither FinishShow nor the caller's completion runs.
        /// </summary>
        public bool IsShowing { get; private set; }
        /// <summary>
        /// Created on the first bullet kill and reused, reparented under each new killer.
        /// </summary>
        private Transform _followTarget;

        public KillCameraController(
            ISpawnPointProviderPlayer spawnPointProvider,
            ICameraControllerSwitcher cameraSwitcher,
            IGameRoundController gameRoundController,
            IScreenFadeController screenFadeController,
            IUnityAPI unityAPI,
            ICharactersStorage charactersStorage,
            ITranslator translator,
            IFollowingCamera followingCamera,
            IUnityResourceProvider resourceProvider)
        {
            _cameraSwitcher = cameraSwitcher;
            _charactersStorage = charactersStorage;
            _gameRoundController = gameRoundController;
            _screenFadeController = screenFadeController;
            _followingCamera = followingCamera;
            _translator = translator;
            _unityAPI = unityAPI;
            _resourceProvider = resourceProvider;
        }

        public void Initialize(IPlayer player)
        {
            _player = player;
        }

        public void BinderInitialize(IBinder<EKillCameraLogicUnit> binder)
        {
            _binder = binder;
        }

        public void OnDie(int damageOwnerId, EDamageType damageType, WeaponData weaponData, bool willRespawn,
            Action onComplited = null)
        {
            // Looked up for every damage type, but only the bullet path uses the killer, for the
            // camera and the nickname.
            ICharacter killer = _charactersStorage.GetCharacterById(damageOwnerId);

            string killWeaponName = string.Empty;
            Sprite killIcon = new Sprite();

            // Bullet kills take name and icon from the weapon data, both null if weaponData is
            // null; barrel and death-area kills load a fixed icon and keep an empty name; any
            // other type throws before anything is shown.
            if (damageType == EDamageType.Bullet)
            {
                killWeaponName = weaponData?.WeaponName;
                killIcon = weaponData?.WeaponIcon;
            }
            else if (damageType == EDamageType.Barrel)
            {
                killIcon = _resourceProvider.LoadAsset<Sprite>(PlayerKillBarrelIconPath);
            }
            else if (damageType == EDamageType.DeathArea)
            {
                killIcon = _resourceProvider.LoadAsset<Sprite>(PlayerKillDeathAreaIconPath);
            }
            else
            {
                throw new Exception("Error. Wrong method damage type parameter.");
            }

            // The callback is handed on to the fade; the IsShowing check makes it do nothing once
            // StopAndHide has run.
            BeginShow(killer, damageType, killWeaponName, killIcon, () =>
            {
                if (IsShowing)
                {
                    FinishShow(willRespawn);
                    onComplited?.Invoke();
                }
            });
        }

        /// <summary>
        /// Cancels a show at once: clears IsShowing, stops following and hides the view; unlike
        /// FinishShow it neither reparents the avatar camera nor touches the fade.
        /// </summary>
        public void StopAndHide()
        {
            IsShowing = false;
            _followingCamera.Stop();
            _binder.InvokeEvent(EKillCameraLogicUnit.Hide);
        }

        private void BeginShow(ICharacter killer, EDamageType damageType, string weaponName, Sprite weaponIcon,
            Action callback)
        {
            IsShowing = true;

            // The avatar camera is unparented here and returned to its CameraParent point in
            // FinishShow.
            _cameraSwitcher.SetCameraController(ECameraControllerType.FollowingCamera);

            _player.AvatarsContainer.AvatarCameraController.SetCameraParent(null);
            if (damageType == EDamageType.Bullet)
            {
                SetFollowingCamera(killer);
                SetTextNickname(killer, weaponName, weaponIcon);
            }

            // If the round has ended when the wait finishes, no fade starts and the callback is
            // not invoked, so IsShowing stays true until StopAndHide.
            _unityAPI.StartCoroutineDelegate.Invoke(WaitPause(TimeShowKillCamera, () =>
            {
                if (_gameRoundController.RoundInProgress)
                {
                    _screenFadeController.BeginLongFade(callback);
                }
            }));
        }

        private void FinishShow(bool willRespawn)
        {
            IsShowing = false;

            _followingCamera.Stop();

            _player.AvatarsContainer.AvatarCameraController.SetCameraParent(_player.AvatarTransformPoints
                .GetTransformByKey(ETransformPointKeys.CameraParent.ToString()));

            _binder.InvokeEvent(EKillCameraLogicUnit.Hide);

            // The fast fade runs only when the player will respawn into a running round.
            if (willRespawn && _gameRoundController.RoundInProgress)
            {
                _screenFadeController.FinishFastFade();
            }
        }

        private void SetFollowingCamera(ICharacter killer)
        {
            if (_followTarget == null)
            {
                _followTarget = new GameObject("TrackingTheKiller").transform;
            }

            // Parenting comes before the local offset and rotation, so both are relative to the
            // killer's CameraParent point and the target moves with the killer.
            _followTarget.SetParent(killer.AvatarTransformPoints.GetTransformByKey(ETransformPointKeys.CameraParent
                .ToString()));
            _followTarget.localPosition = FollowLocalOffset;
            _followTarget.localRotation = FollowLocalRotation;

            _followingCamera.Follow(_followTarget);
        }

        private void SetTextNickname(ICharacter killer, string weaponName, Sprite weaponIcon)
        {
            // The translated YOU_KILL template gets the nickname as argument {0} and the weapon
            // name as {1}; the result is uppercased.
            string killText = string.Format(_translator.Get("YOU_KILL"), killer.Nickname, weaponName).ToUpper();
            _binder.InvokeEvent(EKillCameraLogicUnit.SetKillText, killText);

            _binder.InvokeEvent(EKillCameraLogicUnit.Show);
            _binder.InvokeEvent(EKillCameraLogicUnit.SetWeaponIcon, weaponIcon);
        }

        private IEnumerator WaitPause(float timeWait, Action onComplited)
        {
            yield return new WaitForSeconds(timeWait);
            onComplited?.Invoke();
        }
    }
}
