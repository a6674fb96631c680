/*
 * Wraps QuickPool's PoolsManager to spawn and despawn pooled prefabs by name. Spawns default to
 * identity rotation. A spawned object is reparented to the given parent, or to the scene root when
 * parent is null, and a null spawn result is returned unchanged.
 */
using QuickPool;
using ShooterEngine.General.Pool.Interfaces;
using UnityEngine;

namespace ShooterEngine.General.Pool
{
    public class PoolWrapper : IPoolWrapper
    {
        public GameObject Spawn(string prefabName, Vector3 position, Transform parent = null)
        {
            return Spawn(prefabName, position, Quaternion.identity, parent);
        }

        public GameObject Spawn(string prefabName, Vector3 position, Quaternion rotation, Transform parent = null)
        {
            var result = PoolsManager.Spawn(prefabName, position, rotation);
            if (result == null)
            {
                return null;
            }

            result.transform.SetParent(parent);
            return result;
        }

        public void Despawn(GameObject gameObject)
        {
            PoolsManager.Despawn(gameObject);
        }
    }
}
