/*
 * Base MonoBehaviour for projectiles; subclasses supply the launch motion and collision handling.
 * Setup takes two steps: InitializationLogic records owner, damage and weapon data and clears
 * Direction, then InitializationView places and orients the object, arms the timed despawner and
 * calls LaunchBullet. OnEnable caches the despawner and Rigidbody on first enable. Despawn forces
 * removal and drops the collision callback, and ShowFx lets subclasses skip effects far from the
 * main camera.
 */
using System;
using ShooterEngine.GameCore.Game.Common.Inventory.Bullets.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Data;
using ShooterEngine.General.Pool;
using QuickPool;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Inventory.Bullets.Implementations
{
   public abstract class BulletTemplate : MonoBehaviour, IBullet
   {
      /// <summary>
      /// Lifetime handed to the despawner on each InitializationView.
      /// </summary>
      [SerializeField] protected float _despawnTime;
      [SerializeField] protected float _spawnFxDistance;
      [SerializeField] protected GameObject _groundEffect;
      [SerializeField] protected GameObject _bloodEffect;
      
      /// <summary>
      /// Set in InitializationView and never cleared in this class.
      /// </summary>
      protected bool _initialized;
      protected DespawnByTimeComponent _despawner;
      protected Rigidbody _rigidbody;
      protected Vector3 _startPosition;
      protected double _startTime;
      /// <summary>
      /// Assigned from outside through SetOnCollisionCallback and cleared by Despawn.
      /// </summary>
      protected Action _onCollision;

      public int OwnerId { get; protected set; }
      public int Damage { get; protected set; }
      public WeaponData OwnerWeaponData { get; protected set; }
      /// <summary>
      /// Null between InitializationLogic and InitializationView, so null means the view has not
      /// been set up yet.
      /// </summary>
      public Vector3? Direction { get; set; }
      public Vector3 Dispersion { get; set; }
      public Vector3 Position => transform.position;

      protected abstract void LaunchBullet();
      protected abstract void OnCollisionEnter(Collision collision);

      /// <summary>
      /// The lookups run only while the cached references are null; an override that skips base
      /// leaves them unset.
      /// </summary>
      protected virtual void OnEnable()
      {
         if (_despawner == null)
            _despawner = GetComponent<DespawnByTimeComponent>();
         if (_rigidbody == null)
            _rigidbody = GetComponent<Rigidbody>();
      }

      public void InitializationLogic(int ownerId, int damage, WeaponData weaponData)
      {
         OwnerId = ownerId;
         Damage = damage;
         OwnerWeaponData = weaponData;
         Direction = null;
      }
      
      /// <summary>
      /// Needs _despawner from OnEnable; LaunchBullet runs last so the subclass sees the final
      /// position, direction and start values.
      /// </summary>
      public void InitializationView(Vector3 position, Vector3 direction, double shotTime)
      {
         Direction = direction;
         _initialized = true;
         _despawner.InitDespawnByTime(_despawnTime);
         transform.position = position;
         transform.forward = direction;
         _startPosition = position;
         _startTime = shotTime;
         
         LaunchBullet();
      }
      
      public void SetOnCollisionCallback(Action onCollision)
      {
         _onCollision = onCollision;
      }

      public virtual void Despawn()
      {
         _despawner.ForceDespawn();
         _onCollision = null;
      }
      
      protected virtual bool ShowFx(Vector3 position)
      {  
         // The check is inclusive: a distance of 30 with _spawnFxDistance 30 still shows the
         // effect.
         return Vector3.Distance(Camera.main.transform.position, position) <= _spawnFxDistance;
      }
   }
}
