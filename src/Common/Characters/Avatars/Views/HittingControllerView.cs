/*
 * Connects the avatar's hit collider and its surroundings to its logic through a binder. Awake
 * gives the collider callbacks that turn hits, drop-item area changes, death-area changes and
 * ground touches into binder events. BinderInitialize subscribes to commands for the id, the
 * collider state and a free-spot search. The free-spot search answers by sending an event rather
 * than returning a value.
 */
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Data;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Views;
using ShooterEngine.GameCore.Game.Common.DropItems.Items.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Data;
using UnityEngine;

// ReSharper disable Unity.NoNullPropagation

namespace GameCore.Game.Common.Characters.Avatars.Views
{
    public class HittingControllerView : MonoBehaviour, IView<EHittingLogicUnit>
    {
        /// <summary>
        /// Set only through the SetId command, which must carry an int.
        /// </summary>
        public int Id { get; private set; }
        
        private const float FreePlaceOffsetFromPlayer = 2f;
        private const float RaycastDistance = 2.50f;

        private IBinder<EHittingLogicUnit> _binder;
        private HitCollider _hitCollider;

        public void BinderInitialize(IBinder<EHittingLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EHittingLogicUnit.GetFreePlaceAround, GetFreePlaceAround);
            _binder.AddListenerObject(EHittingLogicUnit.SetHitColliderState, SetHitColliderState);
            _binder.AddListenerObject(EHittingLogicUnit.SetId, SetId);
        }
        
        private void Awake()
        {
            _hitCollider = GetComponent<HitCollider>();
            // A hit sends the bullet's action first, then a HitInfo whose damage type is Weapon
            // for this path.
            _hitCollider.SetCollisionAction((ownerId, damage, weaponData, hitType, action) =>
            {
                _binder.InvokeEvent(EHittingLogicUnit.SetBulletAction, action);
                _binder.InvokeEvent(EHittingLogicUnit.Hit, new HitInfo()
                {
                    Damage = damage,
                    HitType = hitType,
                    DamageType = EDamageType.Weapon,
                    OwnerId = ownerId,
                    WeaponData = weaponData
                });
            });
            _hitCollider.SetOnDropItemAreaAction((item, inArea) =>
            {
                if (inArea)
                {
                    _binder.InvokeEvent(EHittingLogicUnit.OnEnterDropItemArea, item);    
                }
                else
                {
                    _binder.InvokeEvent(EHittingLogicUnit.OnLeaveDropItemArea, item);    
                }
            });
            _hitCollider.SetOnTouchGroundAction(() =>
            {
                _binder.InvokeEvent(EHittingLogicUnit.OnTouchGroundFromView, null);
            });
            _hitCollider.SetOnLeaveDeathArea(inArea =>
            {
                // The flag picks the enter or the leave event; neither event carries a payload.
                _binder.InvokeEvent(inArea 
                    ? EHittingLogicUnit.OnEnterInDeathArea 
                    : EHittingLogicUnit.OnLeaveFromDeathArea, null);
            });
        }
        
        private void SetId(object someObject)
        {
            Id = (int) someObject;
        }

        /// <summary>
        /// The payload is unused. Directions are tried in the order forward, left, right, back.
        /// Each ray starts one unit up along the avatar's up axis and is 2.5 long. The first clear
        /// direction gives a point 2 units out at the avatar's own height, with half a unit of
        /// checked space beyond it. For example, if forward is blocked and left is clear, the point
        /// is position - right × 2. If all four directions are blocked, the avatar's own position
        /// is sent.
        /// </summary>
        private void GetFreePlaceAround(object someObject)
        {
            Vector3[] directions = new Vector3[]
            {
                transform.forward,
                -transform.right,
                transform.right,
                -transform.forward
            };

            foreach (Vector3 direction in directions)
            {
                Vector3 offset = transform.up;
                var raycast = Physics.Raycast(transform.position + offset, direction, RaycastDistance);
                if (raycast)
                    continue;

                Vector3 point = transform.position + direction * FreePlaceOffsetFromPlayer;
                _binder.InvokeEvent(EHittingLogicUnit.SetFreePlaceFromView, point);
                return;
            }
            
            _binder.InvokeEvent(EHittingLogicUnit.SetFreePlaceFromView, transform.position);
        }

        private void SetHitColliderState(object someObject)
        {
            bool isEnable = (bool)someObject;
            _hitCollider.SetCollisionState(isEnable);
        }

        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
