/*
 * Game logic for one explosive barrel. It listens on its binder for bullet hits and view despawns,
 * and sends position, explosion and despawn events back through the same binder. Only the master
 * client subtracts bullet damage. When hit points reach zero, the barrel damages characters within
 * its radius plus 1.6 units, plays the explosion sound and raises OnExplosion with the bullet's
 * owner. BinderInitialize must run before SetPosition, Explode or Despawn, because all three use
 * the binder.
 */
using System;
using System.Collections.Generic;
using ShooterEngine.GameCore.Game.Common.Barrels.BarrelsInfoDataProvider.Data;
using ShooterEngine.GameCore.Game.Common.Barrels.Enums;
using ShooterEngine.GameCore.Game.Common.Barrels.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Bullets.Interfaces;
using Engine.Extensions.AudioController.Interfaces;
using Engine.LBV.Controllers;
using Engine.LBV.Interfaces;
using Network.Interfaces;
using UnityEngine;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Enums;

namespace ShooterEngine.GameCore.Game.Common.Barrels.Implementations
{
    public class Barrel : IBarrel, ILogic<EBarrelLogicUnit>
    {
        /// <summary>
        /// Widens the damage reach 1.6 units beyond the configured radius.
        /// </summary>
        public const float BarrelAndPlayerSize = 1.6f;
        public const string BarrelExplosionSoundName = "BarrelExplosion";
        
        /// <summary>
        /// Receives the barrel and the owner id of the final bullet. Handlers are cleared after it
        /// fires and when the view despawns.
        /// </summary>
        public event Action<IBarrel, int> OnExplosion;

        public int Hp { get; private set; }
        public Vector3 Position { get; private set; }

        private readonly IBarrelsStorage _barrelsStorage;
        private readonly ICharactersStorage _charactersStorage;
        private readonly I3DAudioController _audioController;
        private readonly INetworkEventSystem _networkEventSystem;

        private readonly float _radius;
        private readonly int _maxDamage;
        
        private IBinder<EBarrelLogicUnit> _binder;

        public Barrel(IBarrelsStorage barrelsStorage,
                      BarrelsData barrelsData, 
                      ICharactersStorage charactersStorage,
                      I3DAudioController audioController,
                      INetworkEventSystem networkEventSystem)
        {
            _barrelsStorage = barrelsStorage;
            _charactersStorage = charactersStorage;
            _audioController = audioController;
            _networkEventSystem = networkEventSystem;

            Hp = barrelsData.Hp;
            _radius = barrelsData.Radius;
            _maxDamage = barrelsData.MaxDamage;
        }

        public void BinderInitialize(IBinder<EBarrelLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(EBarrelLogicUnit.Hit, Hit);
            _binder.AddListenerObject(EBarrelLogicUnit.DespawnFromView, DespawnFromView);
        }

        public void SetPosition(Vector3 position)
        {
            Position = position;
            _binder.InvokeEvent(EBarrelLogicUnit.SetPosition, position);
        }

        /// <summary>
        /// Clamps at zero, so Hp == 0 marks an exploded barrel. With 30 hp, 50 damage leaves 0, not
        /// -20.
        /// </summary>
        private void SetHp(int hp)
        {
            if (hp > 0)
            {
                Hp = hp;
            }
            else
            {
                Hp = 0;
            }
        }

        private void Hit(object someObject)
        {
            // Hits on an exploded barrel are ignored.
            if(Hp == 0) return;
            // Expects the Hit payload to be an IBullet; anything else throws InvalidCastException.
            IBullet bullet = (IBullet) someObject;
            // Other clients leave Hp unchanged and only despawn the bullet.
            if (_networkEventSystem.LocalPlayerIsMaster)
            {
                int bulletDamage = bullet.Damage;
                SetHp(Hp - bulletDamage);
                if (Hp == 0)
                {
                    Explode(bullet.OwnerId);
                    OnExplosion?.Invoke(this, bullet.OwnerId);
                    // Clearing the handlers drops their references once they have run.
                    OnExplosion = null;
                }
            }

            bullet.Despawn();
        }

        public void Explode(int bulletOwnerId)
        {
            IEnumerable<ICharacter> characters = _charactersStorage.GetCharacters();

            foreach (ICharacter character in characters)
            {
                float distance = Vector3.Distance(character.Position, Position);
                if (distance < _radius + BarrelAndPlayerSize)
                {
                    // Example: radius 4, max damage 100 and distance 2 give (4 + 1.6 - 2) * 100 /
                    // 4 = 90. Distance 5 gives 15, floored to 15.
                    float damage = ((_radius + BarrelAndPlayerSize - distance) * _maxDamage) / _radius;
                    int damageToInt = Mathf.FloorToInt(damage);
                    TakeDamageFromExplosion(character, damageToInt, bulletOwnerId);
                }
            }
            _binder.InvokeEvent(EBarrelLogicUnit.Explode, null);

            _audioController.PlayOneSound(BarrelExplosionSoundName, Position);
        }

        private void TakeDamageFromExplosion(ICharacter character, int damage, int damageOwnerId)
        {
            // Because && binds tighter than ||, bots take damage only on the master and non-bot
            // characters only on their local client.
            if (character.IsBot && _networkEventSystem.LocalPlayerIsMaster ||
                !character.IsBot && character.IsLocal)
            {
                character.Model.TakeDamage(damage, EHitType.Normal, EDamageType.Barrel, EWeaponType.None, -1, damageOwnerId);
            }
        }
        
        /// <summary>
        /// Removal from storage happens later, in DespawnFromView.
        /// </summary>
        public void Despawn()
        {
            _binder.InvokeEvent(EBarrelLogicUnit.Despawn, null);
        }
        
        private void DespawnFromView(object someObject)
        {
            _barrelsStorage.Remove(this);

            OnExplosion = null;
        }
    }
} 
