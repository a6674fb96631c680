/*
 * Handles incoming hits, death-area damage, timed invulnerability and the drop items near a
 * character, exchanging messages with a view layer through a binder keyed by EHittingLogicUnit.
 * BinderInitialize must run before Initialize, GetFreePlaceAround or any spawn or die event,
 * because each of those calls the binder. Messages from the view arrive as object payloads and are
 * cast to HitInfo, IDropItem or Action. Results go out through OnHit, OnTouchGround and
 * OnDropItemsArea. CustomUpdate counts down invulnerability and, once it has run out, accumulates
 * death-area damage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Extensions.Unity.Interfaces;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Data;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using ShooterEngine.GameCore.Game.Common.DropItems.Items.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Enums;
using UnityEngine;
using UnityEngine.AI;

namespace GameCore.Game.Common.Characters.Avatars.Controllers
{
    public class AvatarHittingController: IAvatarHittingController, ILogic<EHittingLogicUnit>, IUpdatable, IDisposable
    {
        private readonly IList<IDropItem> _dropItemsInArea;
        private readonly ICharacter _character;
        
        /// <summary>
        /// Starts true, so no death-area damage accrues until an OnLeaveDeathArea message arrives;
        /// damage ticks only while this is false.
        /// </summary>
        private bool _inDeathArea = true;
        private bool _activeTakeDamage;
        private float _deathAreaTakeDamage;
        /// <summary>
        /// Fractional damage carried between frames; whole points are taken from it one at a time.
        /// </summary>
        private float _deathAreaCountDamage;
        private float _invulnerabilityTime;
        
        private Action _bulletAction;
        private Vector3 _freePlaceAround;

        private IBinder<EHittingLogicUnit> _binder;

        /// <summary>
        /// The spawn and die handlers call the binder, so BinderInitialize must have run before
        /// either event fires.
        /// </summary>
        public AvatarHittingController(ICharacter character)
        {
            _character          = character;
            _dropItemsInArea    = new List<IDropItem>();

            _character.OnSpawn  += OnCharacterSpawn;
            _character.OnDie    += OnCharacterDie;
        }

        public event Action<int> OnHit;
        public event Action OnTouchGround;
        public event Action<bool> OnDropItemsArea;
        
        public IEnumerable<IDropItem> DropItemsInArea => _dropItemsInArea;
        public int DropItemsInAreaCount => _dropItemsInArea.Count;
        public bool IsInvulnerability => _invulnerabilityTime > 0f;

        public void BinderInitialize(IBinder<EHittingLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EHittingLogicUnit.Hit, Hit);
            _binder.AddListenerObject(EHittingLogicUnit.SetBulletAction, SetBulletAction);
            _binder.AddListenerObject(EHittingLogicUnit.OnEnterDropItemArea, OnEnterDropItemArea);
            _binder.AddListenerObject(EHittingLogicUnit.OnLeaveDropItemArea, OnLeaveDropItemArea);
            _binder.AddListenerObject(EHittingLogicUnit.OnTouchGroundFromView, OnTouchGroundFromView);
            _binder.AddListenerObject(EHittingLogicUnit.OnEnterDeathArea, o => _inDeathArea = true);
            _binder.AddListenerObject(EHittingLogicUnit.OnLeaveDeathArea, o => _inDeathArea = false);
            _binder.AddListenerVector3(EHittingLogicUnit.SetFreePlaceFromView, SetFreePlaceFromView);
        }
        
        public void Initialize()
        {
            _binder.InvokeEvent(EHittingLogicUnit.SetId, _character.Id);
        }

        public void SetActiveTakeDamage(bool active)
        {
            _activeTakeDamage = active;
        }

        public void SetDeathAreaDamage(float damage)
        {
            _deathAreaTakeDamage = damage;
        }

        public void SetInvulnerability(float invulnerabilityTime)
        {
            _invulnerabilityTime = invulnerabilityTime;
        }

        /// <summary>
        /// Unlike Hit, this has no self-hit check, takes the damage type from hitInfo and raises
        /// OnHit after the damage; OnHit is raised even when damage is blocked.
        /// </summary>
        public void MeleeHit(HitInfo hitInfo)
        {
            if (_activeTakeDamage && !IsInvulnerability)
            {
                _character.Model.TakeDamage(hitInfo.Damage, hitInfo.HitType, hitInfo.DamageType, 
                    hitInfo.WeaponData.WeaponType, hitInfo.WeaponData.Id, hitInfo.OwnerId);
            }
            OnHit?.Invoke(hitInfo.OwnerId);
        }
        
        public void TakeItem(IInventoryItemData itemData)
        {
            // Iterates a copy because emptied items are removed from the list inside the loop.
            foreach (var dropItem in _dropItemsInArea.ToList())
            {
                dropItem.Take(_character, itemData);
                // An item whose count reaches zero is destroyed and dropped from the area list,
                // and OnDropItemsArea(false) is raised once for each such item.
                if (dropItem.Count == 0)
                {
                    dropItem?.Destroy();
                    _dropItemsInArea.Remove(dropItem);
                    OnDropItemsArea?.Invoke(false);
                }
            }
        }

        public Vector3 GetFreePlaceAround()
        {
            // The view must answer synchronously through SetFreePlaceFromView during this call;
            // otherwise the previously stored position is returned.
            _binder.InvokeEvent(EHittingLogicUnit.GetFreePlaceAround, null);
            return _freePlaceAround;
        }

        private void SetFreePlaceFromView(Vector3 position)
        {
            _freePlaceAround = position;
        }
        
        private void Hit(object someObject)
        {
            var hitInfo = (HitInfo)someObject;
            // Hits owned by this character are ignored entirely, including the bullet action.
            if (hitInfo.OwnerId != _character.Id)
            {
                OnHit?.Invoke(hitInfo.OwnerId);
                // OnHit has already been raised at this point, so listeners hear of the hit
                // whether or not damage is then blocked.
                if (_activeTakeDamage && !IsInvulnerability)
                {
                    _character.Model.TakeDamage(hitInfo.Damage, hitInfo.HitType, EDamageType.Weapon, 
                        hitInfo.WeaponData.WeaponType, hitInfo.WeaponData.Id, hitInfo.OwnerId);
                }
                
                // Callback set through SetBulletAction; it runs on every accepted hit, even when
                // damage was blocked.
                _bulletAction?.Invoke();
            }
        }

        private void SetBulletAction(object someObject)
        {
            _bulletAction = (Action) someObject;
        }

        private void OnEnterDropItemArea(object someObject)
        {
            var dropItem = (IDropItem)someObject;
            // Duplicates are ignored, so each OnDropItemsArea(true) matches an actual addition to
            // the list.
            if(!_dropItemsInArea.Contains(dropItem))
            {
                _dropItemsInArea.Add(dropItem);

                OnDropItemsArea?.Invoke(true);
            }
        }

        private void OnLeaveDropItemArea(object someObject)
        {
            var dropItem = (IDropItem)someObject;
            // Unknown items are ignored, so a leave message without a prior enter raises no event.
            if(_dropItemsInArea.Contains(dropItem))
            {
                _dropItemsInArea.Remove(dropItem);
                
                OnDropItemsArea?.Invoke(false);
            }
        }
        
        private void OnTouchGroundFromView(object someObject)
        {
            OnTouchGround?.Invoke();
        }

        private void OnCharacterSpawn()
        {
            SetHitColliderState(true);
        }

        private void OnCharacterDie()
        {
            // On death, all tracked items are forgotten, the area is reported empty, and the hit
            // collider is disabled until the next spawn re-enables it.
            _dropItemsInArea.Clear();
            OnDropItemsArea?.Invoke(false);
            
            SetHitColliderState(false);
        }

        private void SetHitColliderState(bool state)
        {
            _binder.InvokeEvent(EHittingLogicUnit.SetHitColliderState, state);
        }

        public void CustomUpdate(float deltaTime)
        {
            // While invulnerable, death-area damage neither accrues nor applies; the timer may
            // drop below zero, which simply ends invulnerability.
            if(IsInvulnerability)
            {
                _invulnerabilityTime -= deltaTime;
                return;
            }

            if(_character.IsLocal && _character.Model.IsLive && !_inDeathArea)
            {
                // For example, a damage of 0.5 per second at deltaTime 0.1 adds 0.05 per frame, so
                // one point lands about every 20 frames; at most one point is taken per frame and
                // the remainder is kept.
                _deathAreaCountDamage += deltaTime * _deathAreaTakeDamage;
                if(_deathAreaCountDamage >= 1f)
                {
                    // Attributed to the character's own id, with no weapon.
                    _character.Model.TakeDamage(1, EHitType.Normal, EDamageType.DeathArea, 
                        EWeaponType.None, 0, _character.Id);
                    _deathAreaCountDamage--;
                }
            }
        }
        
        /// <summary>
        /// Clears only this object's event subscribers; its subscriptions to the character's spawn
        /// and die events stay in place.
        /// </summary>
        public void Dispose()
        {
            OnHit = null;
            OnDropItemsArea = null;
            OnTouchGround = null;
        }
    }
}
