/*
 * Produces bullets by taking a named object from the pool, placing it under a shared parent object
 * and returning its IBullet component.
 */
using ShooterEngine.GameCore.Game.Common.GameObjectParentStorage.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Bullets.Interfaces;
using ShooterEngine.General.Pool.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Inventory.Bullets
{
   public class BulletFactory : IBulletFactory
   {
      private readonly IPoolWrapper                  _poolWrapper;
      private readonly IGameObjectParentStorage      _gameObjectParentStorage;
      
      public BulletFactory(IPoolWrapper poolWrapper, IGameObjectParentStorage gameObjectParentStorage)
      {
         _poolWrapper = poolWrapper;
         _gameObjectParentStorage = gameObjectParentStorage;
      }

      public IBullet CreateBullet(string bulletName)
      {
         // Spawned at the world origin with a null rotation argument, and nothing here moves it
         // further.
         var bullet = _poolWrapper.Spawn(bulletName, Vector3.zero, null);
         // The as cast yields null when the pooled object has no IBullet component.
         var bulletScript = bullet.GetComponent(typeof(IBullet)) as IBullet; 
         _gameObjectParentStorage.AttachObject("_BulletsParent", bullet.transform);
         return bulletScript;
      }
   }
}
