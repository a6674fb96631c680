/*
 * Places a player at a spawn point and brings it back to life, either directly or behind a fast
 * screen fade. The fade path locks input and hides the HUD, avatar and weapons. It spawns inside
 * the fade callback only while a regular or landing-area round is running. Every spawn restores
 * Hp, calls Player.Spawn, tells other clients through an RPC, optionally starts invulnerability,
 * reveals remote players and unlocks input.
 */
using ShooterEngine.GameCore.Game.Common.GameRound;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using ShooterEngine.General.ScreenFade.Interfaces;
using ShooterEngine.GameCore.Shared;
using System;
using System.Collections.Generic;
using Network.Interfaces;
using ShooterEngine.GameCore.Game.Common.InputController.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using ShooterEngine.GameCore.Game.Common.GameRound.Interfaces;
using ShooterEngine.GameCore.Game.Common.HudController.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.Characters.Player.Controller
{
    public class PlayerSpawnerBehavior : IPlayerSpawnerBehavior {

    /// <summary>
    /// RPC method name sent to other clients, with the airdrop flag and the invulnerability flag as
    /// its arguments in that order.
    /// </summary>
    private const string RpcOnPlayerSpawnName = "OnPlayerSpawn";

    private readonly IInputController _inputController;
    private readonly IScreenFadeController _screenFadeController;
    private readonly IHudController _hudController;
    private readonly ICharactersStorage _charactersStorage;
    private readonly IGameRoundLandingAreaController _gameRoundLandingAreaController;
    private readonly IGameRoundController _gameRoundController;

    public PlayerSpawnerBehavior(
        IGameRoundLandingAreaController gameRoundLandingAreaController,
        IGameRoundController gameRoundController,
        IScreenFadeController screenFadeController,
        ICharactersStorage charactersStorage,
        IInputController inputController,
        IHudController hudController)
    {
        _inputController = inputController;
        _screenFadeController = screenFadeController;
        _hudController = hudController;
        _charactersStorage = charactersStorage;
        _gameRoundLandingAreaController = gameRoundLandingAreaController;
        _gameRoundController = gameRoundController;
    }

    public void SpawnPlayerWithFade(IPlayer player, SpawnPointInfo spawnPoint, bool invulnerability, Action onSpawning)
    {
        // Input stays locked until Spawn unlocks it. If neither round is in progress when the fade
        // callback fires, nothing in it runs, and input, HUD and avatar stay as set here.
        _inputController.SetInputLockState(true);
        _hudController.DeactivateHudRoot();
        player.AvatarsContainer.AvatarController.SetVisible(false);
        player.AvatarsContainer.AvatarController.SetCollisionState(false);
        player.WeaponsContainer.SetWeaponsVisibleState(false);

        _screenFadeController.BeginFastFade( () =>
        {
            if (_gameRoundController.RoundInProgress || _gameRoundLandingAreaController.RoundInProgress)
            {
                // onSpawning runs before the position and Hp are reset.
                onSpawning?.Invoke();

                SpawnPlayer(player, spawnPoint, invulnerability);

                player.WeaponsContainer.CurrentWeapon?.AimBehavior.StopAim();

                _hudController.ActivateHudRoot();
                _screenFadeController.FinishFastFade(null);
            }
        }, false );
    }

    public void SpawnPlayer(IPlayer player, SpawnPointInfo spawnPoint, bool invulnerability)
    {
        Spawn(player, spawnPoint, false, invulnerability);
    }

    public void SpawnPlayerAirdrop(IPlayer player, SpawnPointInfo spawnPoint)
    {
        Spawn(player, spawnPoint, true, false);
    }

    /// <summary>
    /// Hp is set to MaxHp before player.Spawn, so IsLive is already true when OnSpawn subscribers
    /// run.
    /// </summary>
    private void Spawn(IPlayer player, SpawnPointInfo spawnPoint, bool isAirdropSpawn, bool invulnerability)
    {
        player.Model.SetPosition(spawnPoint.Position, true);

        player.AvatarsContainer.AvatarController.SetRotation(spawnPoint.Rotation.eulerAngles);

        player.Model.SetHp(player.Model.MaxHp);

        player.Spawn();

        // Sent after the local spawn. Airdrop spawns always send false for invulnerability.
        player.NetworkContainer.NetworkRpcController.RPC(RpcOnPlayerSpawnName, ERPCTargets.Others, new object[] { isAirdropSpawn, invulnerability });

        if (invulnerability)
        {
            player.StartInvulnerability();
        }

        ShowRemotePlayers();
        _inputController.SetInputLockState(false);
    }

    /// <summary>
    /// Shows every stored IPlayer except the local non-bot one, undoing the hidden state remote
    /// players are built with. Characters that are not IPlayer fail the cast and are skipped.
    /// </summary>
    private void ShowRemotePlayers()
    {
        IEnumerable<ICharacter> _characters = _charactersStorage.GetCharacters();

        foreach (ICharacter character in _characters)
        {
            if (character.IsLocal && !character.IsBot)
            {
                continue;
            }

            IPlayer remotePlayer = character as IPlayer;

            if (remotePlayer != null)
            {
                remotePlayer.WeaponsContainer.SetWeaponsVisibleState(true);
                remotePlayer.AvatarsContainer.AvatarController.SetVisible(true);
                remotePlayer.AvatarsContainer.AvatarController.SetCollisionState(true);
                remotePlayer.AvatarsContainer.AvatarAnimationController.OnWeaponChange();
            }
        }
    }
}
}
