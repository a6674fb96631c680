/*
 * Holds one character's gameplay state (health, armor, movement, position, view and visibility)
 * and applies damage to it. Most setters just store values. The health and armor setters reject
 * negatives, and SetPosition raises OnChangePosition only on a real change. TakeDamage routes
 * damage to armor or health and records who hit the character. On death it raises OnDie with the
 * killer and the other recorded damage sources as assists. Hp starts at 0, so IsLive is false and
 * damage is ignored until SetHp gives the character health.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ShooterEngine.GameCore.Game.Common.Characters;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Enums;

using UnityEngine;
using Object = UnityEngine.Object;


namespace ShooterEngine.GameCore.Game.Common.Characters
{
    public class CharacterModel : ICharacterModel
    {
        /// <summary>
        /// Ids of the damage owners who hit this character since its last death, kept without
        /// duplicates. The list is passed as assists on death and then cleared.
        /// </summary>
        private readonly IList<int> _assists;

        public float MoveSpeed { get; private set; } = 5f;
        public float MoveSpeedFactor { get; private set; } = 1f;

        public CharacterModel(string nickname, int maxHp, int maxArmor)
        {
            Nickname = nickname;

            // Starting at 0 means the character counts as dead until SetHp. maxHp and maxArmor are
            // stored here without the negative check that the setters apply.
            Hp = 0;
            MaxHp = maxHp;
            Armor = 0;
            MaxArmor = maxArmor;

            _assists = new List<int>();
        }

        public event OnDieDelegate OnDie;
        public event OnHitDelegate OnTakeDamage;
        public event Action<Vector3> OnChangePosition;

        public string Nickname { get; }
        public int Hp { get; private set; }
        public int MaxHp { get; private set; }
        public int Armor { get; private set; }
        public int MaxArmor { get; private set; }
        public Vector2 MoveDirection { get; private set; }
        public Vector3 Position { get; private set; }
        public Vector3 ViewPosition { get; private set; }
        public Vector3 Rotation { get; private set; }
        public Vector3 LookPoint { get; private set; }
        public Vector3 Velocity { get; private set; }
        public bool IsVisible { get; private set; }
        public bool IsLive => Hp > 0;

        public void SetHp(int hp)
        {
            if (hp < 0)
                throw new ArgumentException($"Error. New {nameof(Hp)} value is negative: {hp}");

            Hp = hp;
        }
        
        public void SetMaxHp(int hp)
        {
            if (hp < 0)
                throw new ArgumentException($"Error. New {nameof(MaxHp)} value is negative: {hp}");

            MaxHp = hp;
        }
        
        public void SetArmor(int armor)
        {
            if (armor < 0)
                throw new ArgumentException($"Error. New {nameof(Armor)} value is negative: {armor}");

            Armor = armor;
        }
        
        public void SetMaxArmor(int armor)
        {
            if (armor < 0)
                throw new ArgumentException($"Error. New {nameof(MaxArmor)} value is negative: {armor}");

            MaxArmor = armor;
        }

        public void SetMoveDirection(Vector2 direction)
        {
            MoveDirection = direction;
        }

        /// <summary>
        /// Pass invokeOnChange as false to move the character silently; the stored value still
        /// updates. An identical position does nothing either way.
        /// </summary>
        public void SetPosition(Vector3 position, bool invokeOnChange = true)
        {
            if (Position != position)
            {
                Position = position;

                if (invokeOnChange)
                    OnChangePosition?.Invoke(position);
            }
        }

        public void SetViewPosition(Vector3 position)
        {
            ViewPosition = position;
        }

        public void SetVelocity(Vector3 velocity)
        {
            Velocity = velocity;
        }
        
        public void SetVisible(bool visible)
        {
            IsVisible = visible;
        }

        public void SetLookPoint(Vector3 lookdirection)
        {
            LookPoint = lookdirection;
        }

        public void SetRotation(Vector3 rotation)
        {
            Rotation = rotation;
        }
        
        public void SetMoveSpeed(float moveSpeed)
        {
            MoveSpeed = moveSpeed;
        }
        
        public void SetMoveSpeedFactor(float factor)
        {
            MoveSpeedFactor = factor;
        }

        public void TakeDamage(int damage, EHitType hitType, EDamageType damageType, EWeaponType weaponType, int weaponId, int damageOwnerId)
        {
            // An already dead character takes no further damage and raises no events. This check
            // comes before the negative-damage check, so a dead character never throws.
            if(Hp == 0)
                return;
            
            if (damage < 0)
                throw new ArgumentException($"Error. Damage value is negative: {damage}");
            
            // Gun damage while armor is positive goes only to armor, floored at 0. With Armor 30
            // and damage 50, Armor becomes 0 and Hp is unchanged for that hit. Any other damage
            // type, or armor at 0, goes straight to Hp, which can drop below 0 until Die resets
            // it.
            if (Armor > 0 && damageType == EDamageType.Gun)
                Armor = Armor < damage ? 0 : Armor - damage;
            else
                Hp -= damage;

            OnTakeDamage?.Invoke(hitType, damageType, weaponType, damageOwnerId, damage);
            
            if (Hp <= 0)
            {
                // The killing blow's owner is taken out of the assist list so the killer is not
                // also counted as an assist. Hits from ids 3, then 7, then a kill by 3 report
                // killer 3 with assists [7].
                if (_assists.Contains(damageOwnerId))
                    _assists.Remove(damageOwnerId);
                
                Die(hitType, weaponType, damageType, damageOwnerId, weaponId, _assists.ToArray());
            }
            else
            {
                if(!_assists.Contains(damageOwnerId))
                    _assists.Add(damageOwnerId);
            }
        }

        /// <summary>
        /// Forces the death path with caller-supplied assists, bypassing damage and the stored
        /// assist list, although Die still clears that list.
        /// </summary>
        public void RaiseDieEvent(EHitType hitType, EWeaponType weaponType, EDamageType damageType, int damageOwnerId,
            int weaponId, int[] assists)
        {
            Die(hitType, weaponType, damageType, damageOwnerId, weaponId, assists);
        }

        private void Die(EHitType hitType, EWeaponType weaponType, EDamageType damageType, int damageOwnerId, int weaponId, int[] assists)
        {
            // Hp is set to 0 before OnDie, so handlers already see IsLive as false. The list is
            // cleared after the event; from TakeDamage the handlers get a ToArray copy, which the
            // clear does not empty.
            Hp = 0;

            OnDie?.Invoke(hitType, damageType, weaponType, damageOwnerId, weaponId, assists);
            
            _assists.Clear();
        }

        /// <summary>
        /// Detaches the position and death subscribers.
        /// </summary>
        public void Dispose()
        {
            OnChangePosition = null;
            OnDie = null;
        }
    }
}
