/*
 * Represents one bot character by bundling its model, controller container, weapons, AI model,
 * inventory and statistics, and drives their state through its life cycle. Build registers the bot
 * in the character storage. Die and Spawn switch collision, the nav mesh agent and the death
 * animation in opposite directions. Destroy disposes everything, destroys the avatar and
 * unregisters the bot. A death reported by the model is routed into Die. Destroy relies on Build
 * having stored the character storage first.
 */
using Network;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Views;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.AI.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Containers.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using ShooterEngine.GameCore.Game.Common.CameraControllerSwitcher.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Enums;
using System;
using ShooterEngine.GameCore.Game.Common.Characters.Containers;
using ShooterEngine.General.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Characters.Bots.Implementations
{
    public class Bot : IBot
    {
        /// <summary>
        /// StartInvulnerability passes this to both the hitting controller's invulnerability and
        /// the flashing effect, so both last the same span.
        /// </summary>
        private const float InvulnerabilityTime = 3f;

        public event Action OnDie;
        public event Action OnSpawn;
        public event Action OnDispose;
        public event Action OnBuilded;
        public event Action<bool> OnChangeLocal;

        /// <summary>
        /// Assigned only in Build, and Destroy uses it, so destroying a bot that was never built
        /// throws NullReferenceException.
        /// </summary>
        private ICharactersStorage _charactersStorage;

        /// <summary>
        /// Sets this bot as the owner of the weapons container and subscribes to the model's death;
        /// Dispose removes that subscription.
        /// </summary>
        public Bot(int id, bool isLocal, ICharacterModel model, IBotControllersContainer botControllersContainer, IWeaponsContainer weaponsContainer, IBotAiModel botAiModel, IInventory inventory)
        {
            Id = id;
            IsLocal = isLocal;

            // The only part created here rather than passed in; Dispose releases it with the rest.
            StatisticContainer = new StatisticContainer();

            ControllersContainer = botControllersContainer;
            WeaponsContainer = weaponsContainer;
            WeaponsContainer.SetOwner(this);

            AiModel = botAiModel;

            Inventory = inventory;

            Model = model;
            Model.OnDie += ModelOnOnDie;
        }

        public string Nickname
        {
            get { return Model.Nickname; }
        }

        public Vector3 Position
        {
            get { return Model.Position; }
        }

        public int Id { get; }

        public bool IsLocal { get; private set; }

        public bool IsBot
        {
            get { return true; }
        }

        public bool IsInvulnerability
        {
            get { return AvatarHittingController.IsInvulnerability; }
        }

        public ICharacterModel Model { get; }

        public IBotAiModel AiModel { get; }

        public IStatisticContainer StatisticContainer { get; }

        public IInventory Inventory { get; }
        public AvatarTransformPoints AvatarTransformPoints { get; private set; }

        public IBotControllersContainer ControllersContainer { get; }

        public IWeaponsContainer WeaponsContainer { get; }

        public IAvatarAnimationController AvatarAnimationController
        {
            get { return ControllersContainer.AvatarAnimationController; }
        }

        public ECameraControllerType CameraControllerType { get; private set; }

        public IAvatarHittingController AvatarHittingController
        {
            get { return ControllersContainer.AvatarHittingController; }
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
            AvatarHittingController.SetInvulnerability(InvulnerabilityTime);
            ControllersContainer.AvatarController.SetFlashing(InvulnerabilityTime);
        }

        public void BreakInvulnerability()
        {
            AvatarHittingController.SetInvulnerability(0);
            ControllersContainer.AvatarController.SetFlashing(0);
        }

        /// <summary>
        /// All hit details are ignored, so any death the model reports runs the same Die path.
        /// </summary>
        private void ModelOnOnDie(EHitType hittype, EDamageType damageType, EWeaponType weaponType, int damagerOwnerId, int weaponId, int[] assits)
        {
            Die();
        }

        /// <summary>
        /// Damage intake and the nav mesh agent follow locality, so a non-local bot neither takes
        /// damage nor moves its agent here. OnChangeLocal fires only after both controllers are
        /// updated.
        /// </summary>
        public void SetIsLocal(bool isLocal)
        {
            IsLocal = isLocal;
            ControllersContainer.AvatarHittingController.SetActiveTakeDamage(IsLocal);
            ControllersContainer.AvatarController.SetNavMeshAgentState(isLocal);
            OnChangeLocal?.Invoke(isLocal);
        }

        public IBot Build(ICharactersStorage charactersStorage)
        {
            _charactersStorage = charactersStorage;
            _charactersStorage.AddCharacter(this);
            OnBuilded?.Invoke();
            return this;
        }

        /// <summary>
        /// OnDie listeners run before collision and the nav mesh agent are turned off and before
        /// the death animation starts.
        /// </summary>
        public void Die()
        {
            OnDie?.Invoke();
            ControllersContainer.AvatarController.SetCollisionState(false);
            ControllersContainer.AvatarController.SetNavMeshAgentState(false);

            ControllersContainer.AvatarAnimationController.SetAnimationState(EAnimationType.Die, true);
        }

        /// <summary>
        /// Undoes Die, switching the agent and collision back on in the reverse order and also
        /// making the avatar visible. OnSpawn listeners run before any of this.
        /// </summary>
        public void Spawn()
        {
            OnSpawn?.Invoke();
            ControllersContainer.AvatarController.SetNavMeshAgentState(true);
            ControllersContainer.AvatarController.SetCollisionState(true);
            ControllersContainer.AvatarController.SetVisible(true);

            ControllersContainer.AvatarAnimationController.SetAnimationState(EAnimationType.Die, false);

            // CurrentWeapon is read only when a weapon exists; the weapons are shown while the
            // hands stay hidden.
            if (WeaponsContainer.HasWeapon)
            {
                WeaponsContainer.SetWeaponsVisibleState(true);
                WeaponsContainer.CurrentWeapon.SetVisibleHands(false);
            }

            // Called whether or not a weapon is held.
            ControllersContainer.AvatarAnimationController.OnWeaponChange();
        }

        /// <summary>
        /// Dispose runs first, so OnDispose listeners fire before the avatar is destroyed and
        /// before the bot leaves the storage.
        /// </summary>
        public void Destroy()
        {
            Dispose();
            ControllersContainer.AvatarController.Destroy();
            _charactersStorage.RemoveCharacter(this);
        }

        /// <summary>
        /// OnDispose is raised before anything is released. The model's death handler is removed
        /// before the model is disposed, so no later death reaches Die.
        /// </summary>
        public void Dispose()
        {
            OnDispose?.Invoke();
            Model.OnDie -= ModelOnOnDie;
            Model.Dispose();

            StatisticContainer.Dispose();

            WeaponsContainer.Dispose();

            AiModel.Dispose();

            ControllersContainer.AvatarHittingController.Dispose();

            Inventory.Dispose();

            // Dropping every subscriber releases the listeners and makes any later raise a no-op.
            OnDie = null;
            OnSpawn = null;
            OnDispose = null;
            OnBuilded = null;
            OnChangeLocal = null;
        }
    }
}
