// Stand-in for QuickPool.PoolsManager (QuickPool asset): instances of Resources prefabs, kept inactive when despawned and reused by name.
using System.Collections.Generic;
using UnityEngine;

namespace QuickPool
{
    public static class PoolsManager
    {
        private static readonly Dictionary<string, Stack<GameObject>> Pools = new Dictionary<string, Stack<GameObject>>();
        private static readonly Dictionary<GameObject, string> Spawned = new Dictionary<GameObject, string>();

        public static GameObject Spawn(string prefabName, Vector3 position, Quaternion rotation)
        {
            GameObject instance = null;
            if (Pools.TryGetValue(prefabName, out var pool))
            {
                while (instance == null && pool.Count > 0)
                {
                    instance = pool.Pop();
                }
            }

            if (instance == null)
            {
                instance = Object.Instantiate(Resources.Load<GameObject>(prefabName));
                instance.name = prefabName;
            }

            instance.transform.SetPositionAndRotation(position, rotation);
            instance.SetActive(true);
            Spawned[instance] = prefabName;
            return instance;
        }

        public static void Despawn(GameObject instance)
        {
            if (!Spawned.TryGetValue(instance, out var prefabName))
            {
                Object.Destroy(instance);
                return;
            }

            Spawned.Remove(instance);
            instance.SetActive(false);
            if (!Pools.ContainsKey(prefabName))
            {
                Pools[prefabName] = new Stack<GameObject>();
            }

            Pools[prefabName].Push(instance);
        }
    }
}
