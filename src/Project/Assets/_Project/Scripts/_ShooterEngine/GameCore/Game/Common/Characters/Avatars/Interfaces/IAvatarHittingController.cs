/*
 * Declares what an avatar's hit handling exposes. It is a logic component keyed by
 * EHittingLogicUnit, and it is updatable and disposable. It raises events for hits, ground contact
 * and entering or leaving a drop-item area. Callers hand it damage settings, melee hits, item
 * pickups and invulnerability timing.
 */
using System;
using System.Collections.Generic;
using Engine.Extensions.Unity.Interfaces;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Data;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Enums;
using ShooterEngine.GameCore.Game.Common.DropItems.Items.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Characters.Avatars.Interfaces
{
    public interface IAvatarHittingController : ILogic<EHittingLogicUnit>, IUpdatable, IDisposable
    {
        event Action<int> OnHit;
        event Action OnTouchGround;
        event Action<bool> OnDropItemsArea;
                       
        IEnumerable<IDropItem> DropItemsInArea { get; }
        /// <summary>
        /// Gives callers the number of drop items in range without enumerating DropItemsInArea.
        /// </summary>
        int DropItemsInAreaCount { get; }
        bool IsInvulnerability { get; }

        void Initialize();
        void SetActiveTakeDamage(bool active);
        void MeleeHit(HitInfo hitInfo);
        void TakeItem(IInventoryItemData itemData);
        Vector3 GetFreePlaceAround();
        void SetDeathAreaDamage(float damage);
        void SetInvulnerability(float invulnerabilityTime);
    }
}
