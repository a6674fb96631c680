/*
 * Holds one player's model, statistics, network, avatar and weapon containers, and inventory, and
 * drives the player's life cycle through them. Build registers the player in the character
 * storage. Die and Spawn switch collision, weapon visibility and the die animation and raise OnDie
 * or OnSpawn, while the hitting controller times invulnerability. Dispose removes the player from
 * storage, notifies OnDispose subscribers and disposes its parts. Aim changes from the weapons
 * container adjust the model's move speed factor.
 */
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Views;
using ShooterEngine.GameCore.Game.Common.CameraControllerSwitcher.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using UnityEngine;
using System;
using ShooterEngine.General.Interfaces;
using Network.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Containers;
using ShooterEngine.GameCore.Game.Common.Characters.Containers.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using Network.Model;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterStorage.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.Characters.Player.Controller
{
    public class Player : IPlayer
{
    private const float SlowSpeedDelta = 0.3f;
    /// <summary>
    /// Duration passed to the hitting controller and, for remote players, to the avatar flashing.
    /// </summary>
    private const float InvulnerabilityTime = 3f;

    private ICharactersStorage _charactersStorage;
    
    public Player(bool isLocal, ICharacterModel model, INetworkContainer networkContainer, IAvatarsContainer avatarsContainer, IWeaponsContainer weaponsContainer, IInventory inventory)
    {
        Model = model;
        IsLocal = isLocal;
        StatisticContainer = new StatisticContainer();
        NetworkContainer = networkContainer;
        AvatarsContainer = avatarsContainer;
        WeaponsContainer = weaponsContainer;
        Inventory = inventory;

        // The owner and the aim subscription are set right away, so aim changes alter speed even
        // before Build.
        WeaponsContainer.SetOwner(this);

        WeaponsContainer.OnChangeAimState += OnChangeAimState;
    }

    public event Action OnDie;
    public event Action OnSpawn;
    public event Action OnDispose;

    public ICharacterModel Model { get; }
    public IStatisticContainer StatisticContainer { get; }
    public IInventory Inventory { get; }
    public AvatarTransformPoints AvatarTransformPoints { get; private set; }
    public ECameraControllerType CameraControllerType { get; private set; }
    public INetworkContainer NetworkContainer { get; }
    public IAvatarsContainer AvatarsContainer { get; }
    public IWeaponsContainer WeaponsContainer { get; }

    public IAvatarAnimationController AvatarAnimationController => AvatarsContainer.AvatarAnimationController;
    public bool IsLocal { get; }
    public bool IsBot => false;
    /// <summary>
    /// Die sets Hp to 0, which makes IsLive false. It turns true again when the spawner restores Hp
    /// to MaxHp.
    /// </summary>
    public bool IsLive => Model.Hp > 0;
    public bool IsInvulnerability => AvatarHittingController.IsInvulnerability;
    public int Id => NetworkContainer.NetworkdId;
    public int NetworkdId => NetworkContainer.NetworkdId;
    public string Nickname => Model.Nickname;
    public Vector3 Position => Model.Position;
    public IAvatarHittingController AvatarHittingController => AvatarsContainer.AvatarHittingController;
    
    /// <summary>
    /// Must be called before Dispose, which uses the storage saved here.
    /// </summary>
    public IPlayer Build(ICharactersStorage charactersStorage)
    {
        _charactersStorage = charactersStorage;

        _charactersStorage.AddCharacter(this);

        return this;
    }

    public void SetAvatarTransformPoints(AvatarTransformPoints avatarTransformPoints)
    {
        AvatarTransformPoints = avatarTransformPoints;
    }

    public void SetCameraControllerType(ECameraControllerType cameraControllerType)
    {
        CameraControllerType = cameraControllerType;
    }

    public void StartInvulnerability()
    {
        AvatarsContainer.AvatarHittingController.SetInvulnerability(InvulnerabilityTime);

        // Remote avatars also flash for the same duration.
        if (!IsLocal)
        {
            AvatarsContainer.AvatarController.SetFlashing(InvulnerabilityTime);
        }
    }

    public void BreakInvulnerability()
    {
        AvatarsContainer.AvatarHittingController.SetInvulnerability(0f);
        
        if (!IsLocal)
        {
            AvatarsContainer.AvatarController.SetFlashing(0f);
        }
    }

    /// <summary>
    /// Aiming subtracts 0.3 and releasing adds it back. For example, a factor of 1.0 drops to 0.7
    /// while aiming and returns to 1.0 afterwards. The factor stays balanced only if each true is
    /// followed by exactly one false.
    /// </summary>
    private void OnChangeAimState(bool state)
    {
        float delta = state ? -SlowSpeedDelta : SlowSpeedDelta;

        Model.SetMoveSpeedFactor(Model.MoveSpeedFactor + delta);
    }

    /// <summary>
    /// Visibility is left alone; only collision and weapon visibility are turned off, and Spawn
    /// reverses both and the die animation.
    /// </summary>
    public void Die()
    {
        Model.SetHp(0);

        AvatarsContainer.AvatarAnimationController.SetAnimationState(EAnimationType.Die, true);
        AvatarsContainer.AvatarController.SetCollisionState(false);

        WeaponsContainer.SetWeaponsVisibleState(false);

        OnDie?.Invoke();
    }

    public void Spawn()
    {
        // Only the local player has its camera field of view reset to normal on spawn.
        if (IsLocal)
        {
            AvatarsContainer.AvatarCameraController.SetFovState(ECameraFovState.Normal);
        }

        AvatarsContainer.AvatarAnimationController.SetAnimationState(EAnimationType.Die, false);

        AvatarsContainer.AvatarController.SetCollisionState(true);
        AvatarsContainer.AvatarController.SetVisible(true);

        WeaponsContainer.SetWeaponsVisibleState(true);

        OnSpawn?.Invoke();
    }

    public void Destroy()
    {

    }

    public void Dispose()
    {
        // Removal and OnDispose come first, so subscribers such as the builder's unregister
        // handlers still reach live containers. The events are cleared before any part is
        // disposed.
        _charactersStorage.RemoveCharacter(this);

        OnDispose?.Invoke();

        OnDie = null;
        OnSpawn = null;
        OnDispose = null;

        Model.Dispose();
        StatisticContainer.Dispose();

        WeaponsContainer.Dispose();

        // The network sync may be null, so it is disposed conditionally.
        NetworkContainer.NetworkModelSync?.Dispose();

        AvatarsContainer.AvatarHittingController.Dispose();
        AvatarsContainer.AvatarController.Dispose();

        Inventory.Dispose();
    }
}
}
