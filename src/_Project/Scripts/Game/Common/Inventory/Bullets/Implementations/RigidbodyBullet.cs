/*
 * Physics-driven bullet launched with a single velocity. On hitting anything not tagged Player, it
 * plays a ground effect, deals distance-scaled splash damage to nearby players and despawns.
 * Hitting a Player only plays a blood effect and leaves the bullet alive.
 */
using System.Collections.Generic;
using System.Linq;
using QuickPool;
using UnityEngine;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Views;

namespace ShooterEngine.GameCore.Game.Common.Inventory.Bullets.Implementations
{
   public class RigidbodyBullet : BulletTemplate
   {
      [SerializeField] private float SplashDamageRadius;
      [SerializeField] private float _startVelocityForce;
      
      protected override void LaunchBullet()
      {
         _rigidbody.velocity = Direction.Value * _startVelocityForce;
      }
      
      protected override void OnCollisionEnter(Collision collision)
      {
         // The callback fires first on every collision and is cleared at the end, so it runs at
         // most once per assignment.
         _onCollision?.Invoke();
         
         if (!collision.gameObject.CompareTag("Player"))
         {
            var contactPoint = collision.contacts.FirstOrDefault();
            if(ShowFx(contactPoint.point))
               PoolsManager.Spawn(_groundEffect.name, collision.contacts.FirstOrDefault().point, Quaternion.LookRotation(contactPoint.normal));

            var colliders = Physics.OverlapSphere(transform.position, SplashDamageRadius);
            // Tracks players already damaged, so a GameObject with several colliders inside the
            // sphere is hit only once.
            var findedPlayers = new List<GameObject>();

            foreach (var collider in colliders)
            {
               if(collider.gameObject.CompareTag("Player") && !findedPlayers.Contains(collider.gameObject))
               {
                  var characterAvatar = collider.GetComponent<HitCollider>();
                  if (characterAvatar != null)
                  {
                     findedPlayers.Add(collider.gameObject);
                     var distance = Vector3.Distance(transform.position, characterAvatar.transform.position);
                     // Damage falls off linearly with distance: with Damage 100, radius 5 and
                     // distance 2, the hit is 100 * (1 - 0.4) = 60, then truncated to int.
                     var splashDamage = Damage * (1 - distance / SplashDamageRadius);
                     // A collider can overlap the sphere while its transform lies beyond the
                     // radius, which would make the factor negative.
                     if (splashDamage < 0)
                        splashDamage = 0;
                     characterAvatar.Hit(OwnerId, OwnerWeaponData, (int)splashDamage);
                  }
               }
            }
            
            Despawn();
         }
         else
         {
            var contactPoint = collision.contacts.FirstOrDefault();
            if(ShowFx(contactPoint.point))
               PoolsManager.Spawn(_bloodEffect.name, collision.contacts.FirstOrDefault().point, Quaternion.LookRotation(contactPoint.normal));
         }
         _onCollision = null;
      }
   }
}
