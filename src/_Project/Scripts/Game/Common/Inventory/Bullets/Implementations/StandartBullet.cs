/*
 * Bullet moving at constant speed that, on launch, is placed where it would be after the network
 * time elapsed since firing. Non-player hits show a ground effect and despawn; player hits only
 * show a blood effect.
 */
using System.Linq;
using ShooterEngine.GameCore.Game.Common.Inventory.Bullets.Interfaces;
using ShooterEngine.General.Pool;
using QuickPool;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Inventory.Bullets.Implementations
{
   public class StandartBullet : BulletTemplate
   {
      [SerializeField] private float _moveSpeed;

      protected override void LaunchBullet()
      {
         // With speed 50 and 0.1 s between _startTime and PhotonNetwork.time, the bullet starts 5
         // units along Direction; Abs keeps a negative gap from placing it behind the start.
         _rigidbody.position = _startPosition + Direction.Value * _moveSpeed * Mathf.Abs((float)(PhotonNetwork.time - _startTime));
         _rigidbody.velocity = Direction.Value * _moveSpeed;
      }

      protected override void OnCollisionEnter(Collision collision)
      {
         if (!collision.gameObject.CompareTag("Player"))
         {
            var contactPoint = collision.contacts.FirstOrDefault();
            if(ShowFx(contactPoint.point) && _groundEffect != null)
               PoolsManager.Spawn(_groundEffect.name, collision.contacts.FirstOrDefault().point, Quaternion.LookRotation(contactPoint.normal));
          
            Despawn();
         }
         else
         {
            var contactPoint = collision.contacts.FirstOrDefault();
            if(ShowFx(contactPoint.point) && _bloodEffect != null)
               PoolsManager.Spawn(_bloodEffect.name, collision.contacts.FirstOrDefault().point, Quaternion.LookRotation(contactPoint.normal));
         }
         // The callback runs after the effects and despawn, then is cleared so it fires once.
         if (_onCollision == null) return;
         _onCollision();
         _onCollision = null;
      }
   }
}
