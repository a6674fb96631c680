/*
 * Keeps named, empty root GameObjects placed at the world origin so other objects can be parented
 * under them, and tears these roots down together with their children. CreateGameObject registers
 * a name once and returns the existing object if the name is requested again. AttachObject parents
 * a transform under a registered root, or clears its parent if the name is unknown. DestroyObject
 * despawns the direct children to the pool before destroying the root, and DestroyAll does this
 * for every stored name.
 */
using System.Collections.Generic;
using System.Linq;
using ShooterEngine.General.Pool.Interfaces;
using ShooterEngine.GameCore.Game.Common.GameObjectParentStorage.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.GameObjectParentStorage.Controllers
{
    public class GameObjectParentStorage : IGameObjectParentStorage
    {
        private readonly IPoolWrapper _poolWrapper;
        private readonly IDictionary<string, GameObject> _storage;
        
        public GameObjectParentStorage(IPoolWrapper poolWrapper)
        {
            _poolWrapper = poolWrapper;
            _storage = new Dictionary<string, GameObject>();
        }

        public GameObject CreateGameObject(string name)
        {
            if (_storage.ContainsKey(name))
            {
                Debug.LogError($"Warning. object {name} - created. Skip create");
                return _storage[name];
            }
            
            GameObject createObject = new GameObject(name);
            createObject.transform.position = Vector3.zero;

            _storage[name] = createObject;

            return createObject;
        }

        public GameObject GetGameObject(string name)
        {
            return _storage.ContainsKey(name) ? _storage[name] : null;
        }

        public void AttachObject(string parentName, Transform transform)
        {
            if (_storage.ContainsKey(parentName))
            {
                transform.SetParent(_storage[parentName].transform);
            }
            else
            {
                Debug.LogError($"Error. Parent object {parentName} - not create. Set null parent.");
                transform.SetParent(null);
            }
        }

        public void DestroyObject(string name)
        {
            if (_storage.ContainsKey(name))
            {
                // Passing true includes inactive objects. The array also contains the root's own
                // transform and deeper descendants, so the parent check below keeps only direct
                // children, which are despawned to the pool rather than destroyed.
                var childs = _storage[name].GetComponentsInChildren<Transform>(true);

                foreach (var child in childs)
                {
                    if (child.transform.parent == _storage[name].transform)
                    {
                        _poolWrapper.Despawn(child.gameObject);
                    }
                }
                
                Object.Destroy(_storage[name].gameObject);
                _storage.Remove(name);
            }
        }

        public void DestroyAll()
        {
            // The keys are copied into a list first because DestroyObject removes entries, and
            // removing them while enumerating the live key collection would break the loop.
            foreach (string key in _storage.Keys.ToList())
            {
                DestroyObject(key);
            }
            
            _storage.Clear();
        }
    }
}
