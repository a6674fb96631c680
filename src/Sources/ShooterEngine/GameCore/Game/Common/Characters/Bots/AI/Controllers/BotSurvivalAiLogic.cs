/*
 * Drives a locally controlled survival bot with a movement machine and an aiming machine, and adds
 * a weapon-search phase. Once the bot is built, the code listens for death, locality changes,
 * drop-item areas, weapon pickups and shots. An airdrop halts both machines until the bot touches
 * ground; then the movement machine searches for a weapon. The first weapon picked up equips the
 * bot, swaps its movement logic for the death-area version and starts target finding. CustomUpdate
 * ticks both machines each frame for a live local bot.
 */
using Engine.Extensions.SimpleFsm.Interfaces;
using ShooterEngine.General.Interfaces;
using Engine.Extensions.Unity.Interfaces;
using Engine.Extensions.SimpleFsm.Controllers;
using UnityEngine;

using ShooterEngine.GameCore.Game.Common.Characters.Bots.AI.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.AI.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.AI.States.Logics.Aim;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.AI.States.Logics.Move;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Interfaces;
using ShooterEngine.GameCore.Game.Survival.SpawnPoints.Interfaces;

using ShooterEngine.GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using ShooterEngine.GameCore.Game.Common.SpawnPoints.Interfaces;
using Engine.Extensions.Unity.UnityApi.Interfaces;
using ShooterEngine.GameCore.Game.Survival.DeathArea.Interfaces;
using ShooterEngine.GameCore.Game.Common.DropItems.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
using ShooterEngine.GameCore.Game.Common.DropItems.Items.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using System.Linq;

namespace ShooterEngine.GameCore.Game.Common.Characters.Bots.AI.Controllers
{
    public class BotSurvivalAiLogic : IBotAiLogic
    {
        /// <summary>
        /// Percent chance, out of 100, that a bot starts with its movement machine idle instead of
        /// moving.
        /// </summary>
        private const float InitMoveNothingStateChance = 30;

        private readonly IBot _bot;
        private readonly IBotAiModel _aiModel;
        private readonly ISpawnPointProviderPlayer _pointproviderPlayer;
        private readonly IDeathAreaController _deathAreaController;
        private readonly ISimpleFsm<EBotAiState> _moveFsm;
        private readonly ISimpleFsm<EBotAiState> _aimFsm;

        /// <summary>
        /// Not readonly, because OnTakeWeapon replaces it and the Moving handler reads it on every
        /// tick.
        /// </summary>
        private IBotAiState _moveState;

        public BotSurvivalAiLogic(IBot bot, 
                                  ICharactersStorage characterStorage,
                                  ISpawnPointProviderPlayer pointProviderPlayer,
                                  ISpawnPointProviderLandingArea pointProviderLandingArea,
                                  IDropItemMediator dropItemMediator,
                                  IUnityAPI unityAPI,
                                  IDeathAreaController deathAreaController) 
        {
            _bot = bot;
            _aiModel = _bot.AiModel;
            _pointproviderPlayer = pointProviderPlayer;
            _deathAreaController = deathAreaController;

            System.Action<float> nullState = delegate (float deltaTime) { };

            var findTargetState = new BotAiFindTargetState(bot, characterStorage, unityAPI);
            var attackTargetState = new BotAiAttackTargetState(bot, unityAPI);

            // Until a weapon is found, destinations come from landing-area spawn points and not
            // from player spawn points.
            var findMoveTargetBehavior = new BotFindMoveTargetBehavior(pointProviderLandingArea);
            
            var stopState = new BotAiStopState(bot, findMoveTargetBehavior);
            var findWeaponState = new BotAiFindWeaponState(bot, dropItemMediator, _deathAreaController);

            _moveState = new BotAiMoveState(bot, findMoveTargetBehavior);
            // Random.Range with float bounds returns a value from 0 to 100 inclusive. A roll of
            // 27.4 gives Nothing and a roll of 42.7 gives Moving, so about 30 percent of bots
            // start idle.
            bool initMoveIsNothing = Random.Range(0, 100f) <= InitMoveNothingStateChance;
            EBotAiState initMoveState = initMoveIsNothing ? EBotAiState.Nothing : EBotAiState.Moving;

            _moveFsm = new SimpleFsm<EBotAiState>(initMoveState);
            _moveFsm.AddState(EBotAiState.Nothing, nullState);
            // The lambda reads _moveState at call time, so replacing the field switches movement
            // logic without registering the state again.
            _moveFsm.AddState(EBotAiState.Moving, (float dt) => { _moveState.CustomUpdate(dt); });
            _moveFsm.AddState(EBotAiState.Stopping, stopState.CustomUpdate);
            _moveFsm.AddState(EBotAiState.FindWeapon, findWeaponState.CustomUpdate);

            // Aiming starts idle and switches to FindsTarget only after a weapon is equipped.
            _aimFsm = new SimpleFsm<EBotAiState>(EBotAiState.Nothing);
            _aimFsm.AddState(EBotAiState.Nothing, nullState);
            _aimFsm.AddState(EBotAiState.FindsTarget, findTargetState.CustomUpdate);
            _aimFsm.AddState(EBotAiState.AttacksTarget, attackTargetState.CustomUpdate);

            ConfigureBindEvents();
        }

        private void ConfigureBindEvents()
        {
            // Only this handler is attached at construction. The rest wait for OnBuilded, which
            // reaches into the bot's hitting controller, inventory and weapons container.
            _bot.OnBuilded += OnBuilded;

            _aiModel.OnChangeMoveAiState += OnChangeAiMoveState;
            _aiModel.OnChangeAimAiState += OnChangeAiAimState;
            _aiModel.OnAirdrop += OnAirDrop;
        }

        private void OnBuilded()
        {
            // Unsubscribes itself so that the remaining handlers are attached only once.
            _bot.OnBuilded -= OnBuilded;

            _bot.OnDie += OnBotDie;
            _bot.OnChangeLocal += OnChangeLocal;
            _bot.AvatarHittingController.OnDropItemsArea += OnEnterDropItemArea;

            _bot.Inventory.Weapons.OnAddItem += OnTakeWeapon;
            _bot.WeaponsContainer.OnCurrentWeaponShot += OnCurrentWeaponShot;
        }

        private void OnChangeLocal(bool isLocal)
        {
            // When control of the bot moves to this instance while items are already in its pickup
            // area, the pickup runs again, because any earlier area event was ignored while the
            // bot was remote.
            if(isLocal && _bot.AvatarHittingController.DropItemsInAreaCount > 0)
            {
                OnEnterDropItemArea(true);
            }
        }

        private void OnBotDie()
        {
            if (_bot.IsLocal)
            {
                // Both machines are parked in Nothing and the model is told so, so a dead bot runs
                // no logic.
                _moveFsm.Advance(EBotAiState.Nothing);
                _aimFsm.Advance(EBotAiState.Nothing);

                _aiModel.RaiseCurrentAiMoveState(EBotAiState.Nothing);
                _aiModel.RaiseCurrentAiAimState(EBotAiState.Nothing);
                _aiModel.SetCurrentAiAimState(EBotAiState.Nothing);
            }
        }

        private void OnEnterDropItemArea(bool dropItemInArea)
        {
            if(_bot.IsLocal && dropItemInArea)
            {
                // Both loops walk copies made by ToList, so Take and Destroy can change the area
                // and item collections without breaking enumeration. An item is destroyed only
                // after all its contents have been taken.
                foreach (IDropItem item in _bot.AvatarHittingController.DropItemsInArea.ToList())
                {
                    foreach (var data in item.GetItems().ToList())
                    {
                        item.Take(_bot, data);
                    }

                    if (item.Count == 0)
                        item.Destroy();
                }
            }
        }

        private void OnTakeWeapon(IInventoryItem inventoryItem, int index)
        {
            // Only the first weapon equips the bot: it becomes current, it is shown, the hands are
            // hidden and the animator is told of the change.
            if (!_bot.WeaponsContainer.HasWeapon)
            {
                _bot.WeaponsContainer.SetCurrentWeapon(inventoryItem as IWeapon);
                _bot.WeaponsContainer.SetWeaponsVisibleState(true);
                _bot.WeaponsContainer.CurrentWeapon.SetVisibleHands(false);
                _bot.ControllersContainer.AvatarAnimationController.OnWeaponChange();

                // From here on, Moving runs the death-area movement logic with player spawn
                // points.
                _moveState = new BotAiMoveInDeathAreaState(_bot, _pointproviderPlayer, _deathAreaController);

                _moveFsm.Advance(EBotAiState.Moving);
                _aimFsm.Advance(EBotAiState.FindsTarget);
            }

            // Both pickup handlers are removed whatever the outcome, so automatic pickup and this
            // handler run only for the first added weapon.
            _bot.AvatarHittingController.OnDropItemsArea -= OnEnterDropItemArea;
            _bot.Inventory.Weapons.OnAddItem -= OnTakeWeapon;
        }

        private void OnCurrentWeaponShot()
        {
            // For each ammo entry whose name matches the current weapon's bullet name,
            // ChangeQuantity(1) is called once per shot.
            var ammoList = _bot.Inventory.Ammos.GetContainsItems();

            foreach (var ammo in ammoList)
            {
                if(ammo.Data.Name == _bot.WeaponsContainer.CurrentWeapon.WeaponData.BulletName)
                {
                    ammo.Data.ChangeQuantity(1);
                }
            }
        }

        private void OnChangeAiAimState(EBotAiState state, ICharacter targetCharacter)
        {
            // A request for the state that is already running is ignored, so the machine does not
            // re-enter it.
            if (_bot.IsLocal && _aimFsm.CurrentState != state)
            {
                _aimFsm.Advance(state);
            }
        }

        private void OnChangeAiMoveState(EBotAiState state, Vector3? targetPosition)
        {
            // While the bot searches for a weapon, model requests cannot move the machine. It
            // leaves FindWeapon only through the direct Advance calls in OnTakeWeapon, OnBotDie or
            // OnAirDrop.
            if (_bot.IsLocal && _moveFsm.CurrentState != EBotAiState.FindWeapon && _moveFsm.CurrentState != state)
            {
                _moveFsm.Advance(state);
            }
        }

        private void OnAirDrop(Vector3 positionStart, Vector3 positionFinish)
        {
            // The ground handler is attached even for a remote bot, so it is unhooked on landing
            // in every case; only a local bot changes state.
            _bot.AvatarHittingController.OnTouchGround += OnTouchGround;

            if (_bot.IsLocal)
            {
                _moveFsm.Advance(EBotAiState.Nothing);
                _aimFsm.Advance(EBotAiState.Nothing);

                _aiModel.RaiseCurrentAiMoveState(EBotAiState.Nothing);
                _aiModel.RaiseCurrentAiAimState(EBotAiState.Nothing);
                _aiModel.SetCurrentAiAimState(EBotAiState.Nothing);
            }
        }

        private void OnTouchGround()
        {
            _bot.AvatarHittingController.OnTouchGround -= OnTouchGround;
            if (_bot.IsLocal)
            {
                // After landing, movement switches to weapon search, and aiming stays idle until a
                // weapon is taken.
                _moveFsm.Advance(EBotAiState.FindWeapon);
            }
        }

        public void CustomUpdate(float deltaTime)
        {
            // Nothing ticks for a remote or dead bot, and movement runs before aiming.
            if (_bot.IsLocal && _bot.Model.IsLive)
            {
                _moveFsm.CustomUpdate(deltaTime);
                _aimFsm.CustomUpdate(deltaTime);
            }
        }

        /// <summary>
        /// Scene-view aid: a red line to the target character, a magenta line to the move target,
        /// or a blue upward ray when there is no move target.
        /// </summary>
        private void ShowDebugLines()
        {
            if (_aiModel.TargetCharacter != null)
            {
                Debug.DrawLine(_bot.Position, _aiModel.TargetCharacter.Position, Color.red);
            }

            if (_aiModel.TargetPosition.HasValue)
            {
                Debug.DrawLine(_bot.Position, _aiModel.TargetPosition.Value, Color.magenta);
            }
            else
            {
                Debug.DrawRay(_bot.Position, Vector3.up, Color.blue);
            }
        }

        public void Dispose()
        {
            // Detaches the death, locality, shot and model state-change handlers.
            _bot.OnChangeLocal -= OnChangeLocal;
            _bot.OnDie -= OnBotDie;
            _bot.WeaponsContainer.OnCurrentWeaponShot -= OnCurrentWeaponShot;

            _aiModel.OnChangeMoveAiState -= OnChangeAiMoveState;
            _aiModel.OnChangeAimAiState -= OnChangeAiAimState;
        }
    }
}
