/*
 * Unity-side barrel: logic positions it, explodes it or despawns it through EBarrelLogicUnit
 * messages, while bullet collisions are sent back as Hit. Initialize must supply the pool wrapper
 * before any explode or despawn, because the explosion effect is spawned from that pool and the
 * barrel is returned to it.
 */
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.Barrels.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.Bullets.Interfaces;
using ShooterEngine.General.Pool.Interfaces;
using UnityEngine;

#pragma warning disable 0649
namespace ShooterEngine.GameCore.Game.Common.Barrels.Views
{
    public class BarrelView : MonoBehaviour, IView<EBarrelLogicUnit>
    {
        [SerializeField] private GameObject _explosionEffect;

        private IPoolWrapper _poolWrapper;
        private IBinder<EBarrelLogicUnit> _binder;

        public void Initialize(IPoolWrapper poolWrapper)
        {
            _poolWrapper = poolWrapper;
        }

        public void BinderInitialize(IBinder<EBarrelLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerVector3(EBarrelLogicUnit.SetPosition, SetPosition);
            _binder.AddListenerObject(EBarrelLogicUnit.Explode, Explode);
            _binder.AddListenerObject(EBarrelLogicUnit.Despawn, Despawn);
        }

        public void Hit(IBullet bullet)
        {
            _binder.InvokeEvent(EBarrelLogicUnit.Hit, bullet);
        }

        private void SetPosition(Vector3 position)
        {
            transform.position = position;
        }

        private void Explode(object someObject)
        {
            if (_explosionEffect != null)
            {
                // Spawns the effect by its prefab name at the barrel's current position, before
                // the barrel is despawned.
                _poolWrapper.Spawn(_explosionEffect.name, transform.position, Quaternion.identity);
            }

            Despawn(null);
        }

        private void Despawn(object someObject)
        {
            // Logic is told first, while the barrel is still active, and then the object goes back
            // to the pool.
            _binder.InvokeEvent(EBarrelLogicUnit.DespawnFromView);
            _poolWrapper.Despawn(gameObject);
        }

        private void OnCollisionEnter(Collision collision)
        {
            // The tag check drops other contacts before any component lookup.
            if (!collision.gameObject.CompareTag("Bullet"))
            {
                return;
            }

            // Non-generic lookup by interface type; `as` yields null when no component implements
            // IBullet.
            var bullet = collision.gameObject.GetComponent(typeof(IBullet)) as IBullet;
            if (bullet != null)
            {
                Hit(bullet);
            }
        }
    }
}
