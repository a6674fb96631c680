/*
 * Runs the local player's aid kit use. It watches the player's aid kit inventory group to show or
 * hide the HUD button, and starts one kit at a time on request. When the kit reports that it has
 * finished, it heals the player and removes the kit; a hit from anyone else cancels the use.
 * BinderInitialize and Initialize must run before TryToUseAidKit, Initialize must run before
 * Dispose, and CustomUpdate must be called each frame to advance the active kit. During use, input
 * is locked, a looping 2D sound plays and the binder animates the button; the finish, damage and
 * removal handlers each undo part of this.
 */
using Engine.Extensions.AudioController.Interfaces;
using Engine.Extensions.Unity.Interfaces;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using ShooterEngine.GameCore.Game.Common.HudController.Enums;
using ShooterEngine.GameCore.Game.Common.HudController.Interfaces;
using ShooterEngine.GameCore.Game.Common.InputController.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.AidKits.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.AidKits.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
using ShooterEngine.General.DailyTasks.General.Enums;
using ShooterEngine.General.DailyTasks.General.Interfaces;
using System;
using System.Linq;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Inventory.AidKits.Controllers
{
    public class AidKitsController : IAidKitsController
    {
        private const string AidKitAudioSourceName = "AidKit";
        private readonly IInputController _inputController;
        private readonly IHudController _hudController;
        private readonly IDailyTasksProgressStorage _dailyTasksProgressStorage;
        private readonly IAudioController _audioController;

        private IPlayer _localPlayer;
        private IInventoryGroupAdvanced<IAidKit> _aidKitsGroup;
        private AudioSource _aidKitAudioSource;

        /// <summary>
        /// The kit currently being used, or null. It is set in TryToUseAidKit and cleared when the
        /// kit finishes or is removed from the group.
        /// </summary>
        private IAidKit _aidKitForUse;
        private IBinder<EAidsControllerLogicUnit> _binder;

        public AidKitsController(IInputController inputController, IHudController hudController,
            IDailyTasksProgressStorage dailyTasksProgressStorage, IAudioController audioController)
        {
            _inputController = inputController;
            _hudController = hudController;
            _dailyTasksProgressStorage = dailyTasksProgressStorage;
            _audioController = audioController;
        }

        public void BinderInitialize(IBinder<EAidsControllerLogicUnit> binder)
        {
            _binder = binder;
        }

        public void Initialize(IPlayer localPlayer)
        {
            _localPlayer = localPlayer;
            _aidKitsGroup = _localPlayer.Inventory.AidKits;
            // The source may stay null, and SetAudioSourcePlayState and Dispose both check for
            // that.
            _aidKitAudioSource = _audioController.AudioController2D.GetAudioSource(AidKitAudioSourceName, 1f);

            // Button visibility follows every add and remove. A removal also cancels use when the
            // removed kit is the active one, and Dispose detaches these same three handlers.
            _aidKitsGroup.OnAddItem += UpdateAidKitsButtonState;
            _aidKitsGroup.OnRemoveItem += UpdateAidKitsButtonState;
            _aidKitsGroup.OnRemoveItem += OnRemoveAidKit;
        }

        /// <summary>
        /// Starts the first kit in the group, but only if the group has items and none of them is
        /// in use, so at most one kit runs at a time. Example: with two idle kits the first one
        /// starts; if either kit is already in use, nothing changes.
        /// </summary>
        public void TryToUseAidKit()
        {
            var aidKitsContainItems = _aidKitsGroup.GetContainsItems();

            if (_aidKitsGroup.ItemsCount <= 0)
            {
                return;
            }

            // Counts the kits that are currently in use; any count above zero blocks a new start.
            var areNotInUseAidKitsCount = aidKitsContainItems.Count(x => x.InUse);

            if (areNotInUseAidKitsCount > 0)
            {
                return;
            }

            _aidKitForUse = aidKitsContainItems.FirstOrDefault();

            if (_aidKitForUse == null)
            {
                return;
            }

            // StartUse gets OnFinishUseAidKit as its completion callback, and the damage
            // subscription lets a hit from another player cancel this use.
            _aidKitForUse.StartUse(OnFinishUseAidKit);
            _localPlayer.Model.OnTakeDamage += OnTakeDamage;
            _inputController.SetInputLockState(true);
            _binder.InvokeEvent(EAidsControllerLogicUnit.StartAidButtonAnimation, _aidKitForUse);
            SetAudioSourcePlayState(true);
        }

        /// <summary>
        /// Heals up to the kit's cap and never above it, and leaves HP that is already at or above
        /// the cap unchanged. Example: HP 40, restored 50, cap 75 gives 90, which exceeds 75, so HP
        /// becomes 75; HP 80 with cap 75 stays at 80.
        /// </summary>
        private void OnFinishUseAidKit(int restoredHp, int maxPlayersHpForRestoring, float restoreTime)
        {
            var playerHp = _localPlayer.Model.Hp;

            if (playerHp < maxPlayersHpForRestoring)
            {
                var playerFutureHp = playerHp + restoredHp;

                if (playerFutureHp > maxPlayersHpForRestoring)
                {
                    _localPlayer.Model.SetHp(maxPlayersHpForRestoring);
                }
                else
                {
                    _localPlayer.Model.SetHp(playerFutureHp);
                }
            }

            // Progress is the HP actually gained, so the example above adds 35 and a use that hits
            // the cap from above adds 0.
            _dailyTasksProgressStorage.AddProgress(EDailyTasksType.RecoverHpWithAidKitsInBatlleRoyale,
                _localPlayer.Model.Hp - playerHp);

            _inputController.SetInputLockState(false);

            if (_aidKitForUse != null)
            {
                // If Remove raises OnRemoveItem, OnRemoveAidKit still sees this kit as the active
                // one, because the field is cleared only afterwards.
                _localPlayer.Inventory.AidKits.Remove(_aidKitForUse);
                _aidKitForUse = null;
                
                // Hides the button when no idle kit is left, even if the group still holds kits
                // that are in use.
                var areNotInUseAidKitsCount = _aidKitsGroup.GetContainsItems().Count(x => !x.InUse);

                if (areNotInUseAidKitsCount == 0)
                {
                    _hudController.SetElementState(EHudControllerElement.AidKitButton, false);
                }
            }

            SetAudioSourcePlayState(false);
        }

        /// <summary>
        /// Cancels an active use when the player takes damage from anyone else, and ignores damage
        /// whose owner id equals the player's id. After StopUse the kit stays in the group and in
        /// _aidKitForUse.
        /// </summary>
        private void OnTakeDamage(global::ShooterEngine.GameCore.Game.Common.Characters.Avatars.Enums.EHitType hitType, global::ShooterEngine.GameCore.Game.Common.Characters.Avatars.Enums.EDamageType damageType, global::ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Enums.EWeaponType weaponType, int damageOwnerId, int damage)
        {
            if (damageOwnerId == _localPlayer.Id)
            {
                return;
            }

            if (_aidKitForUse != null)
            {
                _aidKitForUse.StopUse();
            }

            // Detaching here means later hits no longer run this handler until TryToUseAidKit
            // subscribes again.
            _localPlayer.Model.OnTakeDamage -= OnTakeDamage;
            _inputController.SetInputLockState(false);

            _binder.InvokeEvent(EAidsControllerLogicUnit.StopAidButtonAnimation, null);

            SetAudioSourcePlayState(false);
        }

        /// <summary>
        /// Runs on every removal but acts only when the removed kit is the active one, stopping it
        /// and clearing the field.
        /// </summary>
        private void OnRemoveAidKit(IAidKit aidKit, int index)
        {
            if (aidKit == _aidKitForUse)
            {
                if (_aidKitForUse != null)
                {
                    _aidKitForUse.StopUse();
                }

                _aidKitForUse = null;

                _binder.InvokeEvent(EAidsControllerLogicUnit.StopAidButtonAnimation, null);

                SetAudioSourcePlayState(false);
            }
        }

        /// <summary>
        /// The button is shown while the group holds at least one item, whatever the InUse state of
        /// those items.
        /// </summary>
        private void UpdateAidKitsButtonState(IAidKit aidKit, int index)
        {
            var state = _aidKitsGroup.ItemsCount > 0;
            _hudController.SetElementState(EHudControllerElement.AidKitButton, state);
        }

        /// <summary>
        /// Does nothing when no source was obtained in Initialize. Looping is on only while
        /// playing, so the sound repeats for the whole use and ends at Stop.
        /// </summary>
        private void SetAudioSourcePlayState(bool state)
        {
            if (_aidKitAudioSource == null)
            {
                return;
            }

            _aidKitAudioSource.loop = state;

            if (state)
            {
                _aidKitAudioSource.Play();
            }
            else
            {
                _aidKitAudioSource.Stop();
            }
        }

        // updatable
        public void CustomUpdate(float deltaTime)
        {
            // Advances only the active kit, and only while it reports InUse; a kit stopped by
            // damage keeps its reference but is skipped.
            if (_aidKitForUse != null)
            {
                if (_aidKitForUse.InUse)
                {
                    _aidKitForUse.CustomUpdate(deltaTime);
                }
            }
        }

        /// <summary>
        /// Returns the pooled audio source and detaches the group handlers added in Initialize.
        /// This dereferences _aidKitsGroup, so Initialize must have run first.
        /// </summary>
        public void Dispose()
        {
            if (_aidKitAudioSource != null)
            {
                _audioController.AudioController2D.ReturnAudioSource(_aidKitAudioSource);
            }

            _aidKitsGroup.OnAddItem -= UpdateAidKitsButtonState;
            _aidKitsGroup.OnRemoveItem -= UpdateAidKitsButtonState;
            _aidKitsGroup.OnRemoveItem -= OnRemoveAidKit;
        }
    }
}
