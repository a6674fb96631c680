/*
 * Turns Unity physics callbacks on an avatar into calls to handlers set by other code. Bullet
 * collisions on a listed hit collider become damage reports scaled by that collider's modifier,
 * other collisions count as ground touches, and trigger overlaps report drop items and death areas
 * entering or leaving range. Each Set call replaces its single delegate rather than adding to it.
 * Drop items in range are tracked in a list, so an item destroyed while still overlapping is
 * reported out of range once, without waiting for a trigger exit.
 */
namespace ShooterEngine.GameCore.Game.Common.Characters.Avatars.Views
{
    #region

    using System;
    using System.Collections.Generic;
    using Inventory.Bullets.Interfaces;
    using DropItems.Items.Interfaces;
    using DropItems.Items.Views;
    using Enums;
    using Inventory.Weapons.Data;
    using UnityEngine;

    #endregion

    [Serializable]
    public class HitColliderInfo
    {
        public Collider Collider;
        public EHitType HitType;
        /// <summary>
        /// Multiplies bullet damage for this collider, and the product is truncated to int: 15
        /// damage at 1.5 gives 22.
        /// </summary>
        public float DamageModidier = 1f;
    }

    public class HitCollider : MonoBehaviour
    {
        #region delegates

        /// <summary>
        /// The final Action lets the receiver despawn the bullet; damage sent through Hit passes
        /// null.
        /// </summary>
        public delegate void CollisionAction(int ownerId, int damage, WeaponData weaponData, EHitType hitType, Action bulletAction);

        public delegate void OnDropItemAreaAction(IDropItem dropItem, bool inArea);

        public delegate void OnExitFromDeathArea(bool inArea);

        #endregion
        
        [SerializeField]
        private HitColliderInfo[] _hitColliderInfos;
        
        private CollisionAction _collisionAction;
        private OnDropItemAreaAction _dropItemAction;
        private OnExitFromDeathArea _exitOnDeathArea;
        private Action _touchGroundAction;

        private IList<DropItemView> _dropItemsViews;
        
        private Collider _triggerCollider;

        private void Awake()
        {
            var col = GetComponent<SphereCollider>();
            // Only a trigger SphereCollider on this object is kept, so SetCollisionState can
            // switch it along with the hit colliders.
            if (col != null && col.isTrigger) _triggerCollider = col;

            _dropItemsViews = new List<DropItemView>();
        }

        public void SetCollisionState(bool state)
        {
            if (_triggerCollider != null) _triggerCollider.enabled = state;
            
            for (var i = 0; i < _hitColliderInfos.Length; i++)
            {
                _hitColliderInfos[i].Collider.enabled = state;
            }
        }

        public void SetCollisionAction(CollisionAction collisionAction)
        {
            _collisionAction = collisionAction;
        }

        public void SetOnDropItemAreaAction(OnDropItemAreaAction dropItemAction)
        {
            _dropItemAction = dropItemAction;
        }

        public void SetOnLeaveDeathArea(OnExitFromDeathArea onExitFromDeathArea)
        {
            _exitOnDeathArea = onExitFromDeathArea;
        }

        public void SetOnTouchGroundAction(Action touchGroundAction)
        {
            _touchGroundAction = touchGroundAction;
        }

        public void Hit(int ownerId, WeaponData weaponData, int damage)
        {
            // Damage from code rather than physics arrives unscaled, as a Normal hit with no
            // bullet to despawn.
            _collisionAction?.Invoke(ownerId, damage, weaponData, EHitType.Normal, null);
        }

        private void OnCollisionEnter(Collision collision)
        {
            if (collision.gameObject.CompareTag("Bullet"))
            {
                for (var i = 0; i < _hitColliderInfos.Length; i++)
                {
                    // Only the first contact point decides which hit collider was struck, and the
                    // search ends at the first match, so one collision counts as at most one hit.
                    if (collision.contacts[0].thisCollider == _hitColliderInfos[i].Collider)
                    {
                        var bullet = collision.gameObject.GetComponent(typeof(IBullet)) as IBullet;
                        if (bullet != null)
                        {
                            _collisionAction?.Invoke(bullet.OwnerId, (int)(bullet.Damage*_hitColliderInfos[i].DamageModidier), bullet.OwnerWeaponData, _hitColliderInfos[i].HitType, bullet.Despawn);
                        }
                        return;
                    }
                }
            }
            else if (!collision.gameObject.CompareTag("Player") && !collision.gameObject.CompareTag("NotAGround"))
            {
                // Anything not tagged Bullet, Player or NotAGround counts as ground, walls and
                // other obstacles included.
                _touchGroundAction?.Invoke();
            }
            
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.CompareTag("DropItem"))
            {
                var dropItemView = other.gameObject.GetComponent<DropItemView>();
                if (dropItemView != null)
                {
                    // Entry is reported every time, but the view is only tracked and subscribed
                    // while not already in the list; an exit removes it, so re-entering subscribes
                    // again, and DropItemOnDestroy's membership check keeps that to one report.
                    _dropItemAction?.Invoke(dropItemView.DropItem, true);

                    if (!_dropItemsViews.Contains(dropItemView))
                    {
                        _dropItemsViews.Add(dropItemView);
                        dropItemView.DropItem.OnItemDestroy += () => DropItemOnDestroy(dropItemView);
                    }
                }
            }

            if (other.gameObject.CompareTag("DeathArea"))
            {
                // Entering a death area reports true and leaving reports false; this handler is
                // invoked without a null check, so it must be set before the avatar meets a
                // DeathArea.
                _exitOnDeathArea.Invoke(true);
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (other.gameObject.CompareTag("DropItem"))
            {
                var dropItemView = other.gameObject.GetComponent<DropItemView>();
                if (dropItemView != null)
                {
                    _dropItemAction?.Invoke(dropItemView.DropItem, false);
                    
                    if (_dropItemsViews.Contains(dropItemView))
                    {
                        _dropItemsViews.Remove(dropItemView);
                    }
                }
            }

            if (other.gameObject.CompareTag("DeathArea"))
            {
                _exitOnDeathArea.Invoke(false);
            }
        }

        private void DropItemOnDestroy(DropItemView dropItemView)
        {
            // The item is reported out of range only if still tracked, so one that already raised
            // a trigger exit is not reported twice.
            if (_dropItemsViews.Contains(dropItemView))
            {
                _dropItemAction?.Invoke(dropItemView.DropItem, false);
                _dropItemsViews.Remove(dropItemView);
            }
        }
    }
}
