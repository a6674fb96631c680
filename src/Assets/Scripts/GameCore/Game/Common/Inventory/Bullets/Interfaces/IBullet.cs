/*
 * Declares a bullet that is set up in two steps. InitializationLogic sets the owner id, damage and
 * weapon data, and InitializationView sets position, direction and a double shot time.
 */
using System;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Data;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Inventory.Bullets.Interfaces
{
    public interface IBullet
    {
        #region Properties

        int OwnerId { get; }

        int Damage { get; }

        WeaponData OwnerWeaponData { get; }

        /// <summary>
        /// Direction is nullable, so readers have to handle a bullet with no direction, even though
        /// InitializationView takes a non-nullable one.
        /// </summary>
        Vector3? Direction { get; }

        Vector3 Dispersion { get; set; }

        Vector3 Position { get; }


        #endregion
        #region Public Methods

        void InitializationLogic(int ownerId, int damage, WeaponData weaponData);

        void InitializationView(Vector3 position, Vector3 direction, double shotTime);

        void SetOnCollisionCallback(Action onCollision);

        void Despawn();

        #endregion

    }
}
