/*
 * Declares an updatable, disposable weapon spread component. It takes WeaponData, is told of each
 * Shoot, and returns a Vector3 from CalculateDispersion.
 */
using System;
using Engine.Extensions.Unity.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Data;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Behaviors.Interfaces
{
    public interface IDispersionBehavior : IUpdatable, IDisposable
    {
        void Shoot();
        void SetWeaponData(WeaponData weaponData);

        Vector3 CalculateDispersion();
    }
}
