// Stand-in for UnityEngine.GameObject (Unity engine): components, activation, hierarchy look-ups.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        internal string SceneName;
        internal bool IsAsset;
        internal bool IsPlaceholder;
        internal bool ActiveSelfInternal = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (var type in components)
            {
                AddComponent(type);
            }
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            IsAsset = asset;
            // Unity gives a new object a plain Transform; this stub always adds a RectTransform,
            // kept at index 0 where transform reads it.
            Components.Add(new RectTransform { GameObjectInternal = this });
            if (!asset)
            {
                UnityHost.Register(this);
            }
        }

        public Transform transform => (Transform)Components[0];

        public GameObject gameObject => this;

        public int layer { get; set; }

        public string tag { get; set; } = "Untagged";

        /// <summary>
        /// This is a plain string compare, so an undefined tag just gives false here; Unity reports
        /// an error for a tag that is not in its tag list.
        /// </summary>
        public bool CompareTag(string value) => tag == value;

        public bool activeSelf => ActiveSelfInternal;

        public bool activeInHierarchy => !IsDestroyed && ActiveSelfInternal && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (ActiveSelfInternal == value)
            {
                return;
            }

            var before = UnityHost.ActiveStates(this);
            ActiveSelfInternal = value;
            UnityHost.ApplyActivation(before);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType) => UnityHost.AddComponent(this, componentType, null);

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            var found = Components.FirstOrDefault(c => !c.IsDestroyed && type.IsInstanceOfType(c));
            // When a placeholder object lacks the component, this stub makes one instead of
            // returning null as Unity does.
            if (found == null && IsPlaceholder)
            {
                found = UnityHost.AddPlaceholderComponent(this, type);
            }

            return found;
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T[] GetComponents<T>() => Components.Where(c => !c.IsDestroyed).OfType<T>().ToArray();

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return transform.SelfAndDescendants()
                            .Where(t => includeInactive || t.gameObject.activeInHierarchy)
                            .SelectMany(t => t.gameObject.GetComponents<T>())
                            .ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var component = t.gameObject.GetComponents<T>().FirstOrDefault();
                if (component != null)
                {
                    return component;
                }
            }

            return default(T);
        }

        public static GameObject Find(string name)
        {
            return UnityHost.SceneObjects().FirstOrDefault(go => go.activeInHierarchy && (go.name == name || go.transform.Path().EndsWith("/" + name.TrimStart('/'))));
        }
    }
}
