/*
 * Declares what characters share, split between ICharacter and its data model. ICharacter carries
 * identity, local and bot flags, invulnerability and camera type. It also holds the weapons,
 * statistics, inventory and avatar controller references, with calls to die, spawn and destroy.
 * ICharacterModel holds health, armor, motion, rotation and look point behind setters, and raises
 * events on death, damage and position change. The two delegates define the argument lists of the
 * model's death and hit events.
 */
using System;
using ShooterEngine.GameCore.Game.Common.CameraControllerSwitcher.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Views;
using ShooterEngine.GameCore.Game.Common.Characters.Containers.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Enums;
using ShooterEngine.General.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Characters.Interfaces
{
    public interface ICharacter : IHavePosition, IDisposable
    {
        /// <summary>
        /// Takes no arguments and is separate from the model's OnDie, which carries the hit
        /// details.
        /// </summary>
        event Action OnDie;
        event Action OnSpawn;
        event Action OnDispose;
        
        int Id { get; }
        bool IsLocal { get; }
        /// <summary>
        /// IsLocal and IsBot are independent flags, so a bot can also be local.
        /// </summary>
        bool IsBot { get; }
        bool IsInvulnerability { get; }
        string Nickname { get; }
        ECameraControllerType CameraControllerType { get; }
        ICharacterModel Model { get; }
        IWeaponsContainer WeaponsContainer { get; }
        IStatisticContainer StatisticContainer { get; }
        IInventory Inventory { get; }
        IAvatarHittingController AvatarHittingController { get; }
        IAvatarAnimationController AvatarAnimationController { get; }
        /// <summary>
        /// A concrete view type rather than an interface, assigned through
        /// SetAvatarTransformPoints.
        /// </summary>
        AvatarTransformPoints AvatarTransformPoints { get; }

        void Die();
        void Spawn();
        void Destroy();
        void StartInvulnerability();
        void BreakInvulnerability();
        void SetAvatarTransformPoints(AvatarTransformPoints avatarTransformPoints);
        void SetCameraControllerType(ECameraControllerType cameraControllerType);
    }

    /// <summary>
    /// Assists arrive as an array of integer ids, whereas CharacterKillDelegate passes them as
    /// ICharacter values.
    /// </summary>
    public delegate void OnDieDelegate(EHitType hitType, EDamageType damageType, EWeaponType weaponType, int damageOwnerId, int weaponId, int[] assists);
    /// <summary>
    /// Carries the damage amount in place of the weapon id and assists.
    /// </summary>
    public delegate void OnHitDelegate(EHitType hitType, EDamageType damageType, EWeaponType weaponType, int damageOwnerId, int damage);

    public interface ICharacterModel : IDisposable
    {
        string Nickname { get; }
        int Hp { get; }
        int MaxHp { get; }
        int Armor { get; }
        int MaxArmor { get; }
        bool IsLive { get; }
        bool IsVisible { get; }
        
        Vector2 MoveDirection { get; }
        Vector3 Position { get; }
        /// <summary>
        /// ViewPosition is kept apart from Position, and each has its own setter.
        /// </summary>
        Vector3 ViewPosition { get; }
        Vector3 Velocity { get; }
        Vector3 Rotation { get; }
        Vector3 LookPoint { get; }
        float MoveSpeed { get; }
        /// <summary>
        /// MoveSpeedFactor is a separate value from MoveSpeed, with its own setter.
        /// </summary>
        float MoveSpeedFactor { get; }

        void SetHp(int hp);
        void SetMaxHp(int hp);
        void SetArmor(int armor);
        void SetMaxArmor(int armor);    
        void SetMoveDirection(Vector2 direction);
        void SetRotation(Vector3 rotation);
        /// <summary>
        /// invokeOnChange defaults to true, so callers that omit it pass true and must write false
        /// explicitly to get the other behaviour.
        /// </summary>
        void SetPosition(Vector3 position, bool invokeOnChange = true);
        void SetViewPosition(Vector3 position);
        void SetVelocity(Vector3 velocity);
        void SetVisible(bool visible);
        void SetLookPoint(Vector3 lookdirection);
        void SetMoveSpeed(float moveSpeed);
        void SetMoveSpeedFactor(float factor);
        
        event OnDieDelegate OnDie;
        event OnHitDelegate OnTakeDamage;
        event Action<Vector3> OnChangePosition;
        
        /// <summary>
        /// The trailing ints come as weaponId then damageOwnerId here but as damageOwnerId then
        /// weaponId in RaiseDieEvent. Both are int, so swapping them compiles without error and
        /// callers must follow each signature.
        /// </summary>
        void TakeDamage(int damage, EHitType hitType, EDamageType damageType, EWeaponType weaponType, int weaponId, int damageOwnerId);
        /// <summary>
        /// The enum order here is hitType, weaponType, damageType, while TakeDamage and
        /// OnDieDelegate put damageType before weaponType.
        /// </summary>
        void RaiseDieEvent(EHitType hitType, EWeaponType weaponType, EDamageType damageType, int damageOwnerId, int weaponId, int[] assists);
    }
}
