/*
 * Declares a weapon that is also an inventory item with logic units. It exposes its WeaponData,
 * owner, animator, magazine and aim behavior, along with selected and visible state. It can be
 * placed under a parent Transform, its hands can be shown or given a material, and it takes an RPC
 * controller and viewport shot values. Shots can go toward the camera direction or the weapon
 * direction, or be replayed from a network position, direction and time. GetShootAvailable is a
 * bool query, and OnShot is raised as an event.
 */
using System;
using Engine.LBV.Interfaces;
using Network.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Behaviors.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Data;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon.Enums;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces
{
    public interface IWeapon : IInventoryItem, ILogic<EWeaponLogicUnit>, IDisposable
    {
        event Action OnShot;

        WeaponData WeaponData { get; }

        ICharacter Owner { get; }

        IWeaponAnimatorController WeaponAnimatorController { get; }

        IWeaponMagazine WeaponMagazine { get; }

        IWeaponAimBehavior AimBehavior { get; }

        bool Selected { get; }

        bool Visible { get; }

        void SetRotationToPosition(Vector3 position);

        void SetVisible(bool visible);
        void SetVisibleHands(bool visible);
        void SetHandsMaterial(Material material);

        void SetSelectedState(bool state);

        void SetParent(Transform parentTransform);

        void SetRpcController(INetworkRPCController networkRpcController);

        void SetViewportShotValues(Vector2 values);

        bool GetShootAvailable();

        void ShotToCameraDirection();

        void ShotToWeaponDirection();

        void NetworkShot(Vector3 position, Vector3 direction, double shotTime);
    }
}
