/*
 * Assembles a fully wired player from a spawned view object. The factory creates the bare player.
 * The avatar, network and weapon container builders then fill it in, statistics are linked to the
 * network properties, and Build adds the result to the character storage. A local player also
 * triggers the screen flash on hits and registers both its animation and hitting controllers with
 * the Unity event mediator. A remote player starts hidden, without collision and in third-person
 * camera mode, and registers only its animation controller.
 */
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Views;
using ShooterEngine.GameCore.Game.Common.Characters.Containers.Builders.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.HittingScreenDrawable.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces.Builders;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using ShooterEngine.GameCore.Shared;

using UnityEngine;

using Engine.Extensions.Unity.UnityEventMediator.Interfaces;
using Network.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.Characters.Player.Controller.Builders
{
    public class PlayerBuilder : IPlayerBuilder
{
    /// <summary>
    /// Name passed to the weapon factory for the default weapon that local and remote players both
    /// receive before their other weapons are built.
    /// </summary>
    private const string DefaultWeaponName = "Fistattack";

    private readonly IPlayerFactory _playerFactory;
    private readonly IAvatarsContainerBuilder _avatarsContainerBuilder;
    private readonly IWeaponsContainerBuilder _weaponsContainerBuilder;
    private readonly IPlayerNetworkContainerBuilder _playerNetworkContainerBuilder;
    private readonly INetworkObjectEventProvider _networkObjectEventProvider;
    private readonly SharedData _sharedData;
    private readonly ICharactersStorage _charactersStorage;
    private readonly IUnityEventMediator _unityEventMediator;
    private readonly IWeaponFactory _weaponFactory;
    private readonly IHittingScreenDrawable _hittingScreenDrawable;

    public PlayerBuilder(
        IPlayerFactory playerFactory,
        IAvatarsContainerBuilder avatarsContainerBuilder,
        IWeaponsContainerBuilder weaponsContainerBuilder,
        IPlayerNetworkContainerBuilder playerNetworkContainerBuilder,
        ICharactersStorage charactersStorage,
        IUnityEventMediator unityEventMediator,
        IWeaponFactory weaponFactory,
        IHittingScreenDrawable hittingScreenDrawable,
        INetworkObjectEventProvider networkObjectEventProvider,
        SharedData sharedData)
    {
        _playerFactory = playerFactory;
        _avatarsContainerBuilder = avatarsContainerBuilder;
        _weaponsContainerBuilder = weaponsContainerBuilder;
        _playerNetworkContainerBuilder = playerNetworkContainerBuilder;
        _charactersStorage = charactersStorage;
        _unityEventMediator = unityEventMediator;
        _weaponFactory = weaponFactory;
        _hittingScreenDrawable = hittingScreenDrawable;

        _networkObjectEventProvider = networkObjectEventProvider;
        _sharedData = sharedData;
    }

    /// <summary>
    /// Must run before network objects appear. Each object reported as created then goes through
    /// BuildRemotePlayer, and each destroyed one disposes the character stored under its id.
    /// </summary>
    public void Initialization()
    {
        _networkObjectEventProvider.OnNetworkObjectCreated += (nickname, go) =>
        {
            BuildRemotePlayer(nickname, go);
        };
        _networkObjectEventProvider.OnNetworkOjectDestroyed += OnNetworkOjectDestroyed;
    }

    private void OnNetworkOjectDestroyed(GameObject go, int id, bool isLocal)
    {
        // A missing id is ignored. A destroy event for a character that was never built, or that
        // was already disposed and removed from storage, does nothing.
        ICharacter character = _charactersStorage.GetCharacterById(id);
		if(character == null)
		{
			return;
		}

        character.Dispose();
    }

    public IPlayer BuildLocalPlayer(string nickname, GameObject playerView)
    {
        // The player comes back with fresh containers and an empty inventory, and it is not yet in
        // the character storage.
        IPlayer player = _playerFactory.CreatePlayer(nickname, true);

        player.SetAvatarTransformPoints(playerView.GetComponent<AvatarTransformPoints>());

        playerView.name = $"Player_{player.Model.Nickname}_LOCAL";
        playerView.transform.SetAsFirstSibling();

        // Later steps read controllers through AvatarsContainer and NetworkContainer, so these two
        // builds run first.
        _avatarsContainerBuilder.BuildLocalAvatarsContainer(player, playerView);
        _playerNetworkContainerBuilder.BuildNetworkWithPlayer(player, playerView);

        player.AvatarHittingController.Initialize();

        // The default weapon is set before BuildLocalPlayerWeapons, so the container already holds
        // it when the other weapons are added.
        IWeapon fistAttack = _weaponFactory.CreateWeapon(DefaultWeaponName, player);
        player.WeaponsContainer.SetDefaultWeapon(fistAttack);
        _weaponsContainerBuilder.BuildLocalPlayerWeapons(player);

        // Statistics read the network player properties built above. Only the local player also
        // gets the danger values from shared data.
        player.StatisticContainer.SetNetworkPlayerProperties(player.NetworkContainer.NetworkPlayerProperties);

        player.StatisticContainer.SetInternalDanger(_sharedData.PlayerDangerInternal);
        player.StatisticContainer.SetPublicDanger(_sharedData.PlayerDangerPublic);

        // Every hit on the local avatar triggers the screen flash, and the hit index is ignored.
        player.AvatarsContainer.AvatarHittingController.OnHit += index =>
        {
            _hittingScreenDrawable.Hit();
        };

        _unityEventMediator.Register(player.AvatarsContainer.AvatarAnimationController);
        _unityEventMediator.Register(player.AvatarsContainer.AvatarHittingController);

        // Runs inside Player.Dispose before its containers are disposed, so the controllers and
        // network properties are still reachable here and each Register above gets its matching
        // UnRegister.
        player.OnDispose += () =>
        {
            _unityEventMediator.UnRegister(player.AvatarsContainer.AvatarAnimationController);
            _unityEventMediator.UnRegister(player.AvatarsContainer.AvatarHittingController);

            player.NetworkContainer.NetworkPlayerProperties.ClearProperties();
        };

        BuildDebugInfoPlayer(player);

        // Build adds the player to the character storage and returns the same instance. Dispose
        // later relies on the storage set here.
        return player.Build(_charactersStorage);
    }

    public IPlayer BuildRemotePlayer(string nickname, GameObject playerView)
    {
        // Follows the same sequence as the local build, but uses the remote avatar and weapon
        // builders and sets no danger values or hit flash.
        IPlayer player = _playerFactory.CreatePlayer(nickname, false);

        player.SetAvatarTransformPoints(playerView.GetComponent<AvatarTransformPoints>());

        playerView.name = $"Player_{player.Model.Nickname}";
        playerView.transform.SetAsFirstSibling();

        _avatarsContainerBuilder.BuildRemoteAvatarsContainer(player, playerView);
        _playerNetworkContainerBuilder.BuildNetworkWithPlayer(player, playerView);

        player.AvatarHittingController.Initialize();

        IWeapon fistAttack = _weaponFactory.CreateWeapon(DefaultWeaponName, player);
        player.WeaponsContainer.SetDefaultWeapon(fistAttack);
        _weaponsContainerBuilder.BuildRemotePlayerWeapons(player);

        player.StatisticContainer.SetNetworkPlayerProperties(player.NetworkContainer.NetworkPlayerProperties);

        // Remote players start hidden and without collision.
        // PlayerSpawnerBehavior.ShowRemotePlayers makes them visible again when a spawn completes.
        player.WeaponsContainer.SetWeaponsVisibleState(false);
        player.AvatarsContainer.AvatarController.SetVisible(false);
        player.AvatarsContainer.AvatarController.SetCollisionState(false);
        player.SetCameraControllerType(Common.CameraControllerSwitcher.Enums.ECameraControllerType.ThirdPerson);

        // Only the animation controller is registered, which matches the single UnRegister in
        // OnDispose.
        _unityEventMediator.Register(player.AvatarsContainer.AvatarAnimationController);

        player.OnDispose += () =>
        {
            _unityEventMediator.UnRegister(player.AvatarsContainer.AvatarAnimationController);
        };

        BuildDebugInfoPlayer(player);

        return player.Build(_charactersStorage);
    }

    private void BuildDebugInfoPlayer(IPlayer player)
    {

    }
}
}
