// Stand-in for UnityEngine.Object (Unity engine): names, Unity's "destroyed == null" rule, Instantiate, Destroy, FindObjectOfType.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private static int _nextInstanceId;
        private int _instanceId = ++_nextInstanceId;
        private string _name;

        internal bool IsDestroyed;

        public virtual string name
        {
            get { return _name ?? string.Empty; }
            set { _name = value; }
        }

        public int GetInstanceID() => _instanceId;

        internal Object CloneInternal()
        {
            var copy = (Object)MemberwiseClone();
            copy._instanceId = ++_nextInstanceId;
            return copy;
        }

        public override string ToString() => $"{name} ({GetType().Name})";

        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsDestroyed;

        public override int GetHashCode() => _instanceId;

        private static bool IsNull(Object o) => ReferenceEquals(o, null) || o.IsDestroyed;

        public static bool operator ==(Object a, Object b)
        {
            var aNull = IsNull(a);
            var bNull = IsNull(b);
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !IsNull(o);

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t)
        {
            if (!IsNull(obj))
            {
                UnityHost.ScheduleDestroy(obj, t);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
            {
                // The root of whatever object is passed is marked, whereas Unity only honours root
                // objects or components on them and warns otherwise.
                go.transform.root.gameObject.SceneName = null;
            }
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original, null, false);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent, false);

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Instantiate((Object)original, parent, worldPositionStays);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Instantiate(original, position, rotation, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            var clone = Instantiate((Object)original, parent, false);
            var go = clone as GameObject ?? (clone as Component)?.gameObject;
            go.transform.position = position;
            go.transform.rotation = rotation;
            return (T)clone;
        }

        public static Object Instantiate(Object original) => Instantiate(original, null, false);

        public static Object Instantiate(Object original, Transform parent) => Instantiate(original, parent, false);

        public static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }

            switch (original)
            {
                case GameObject go:
                    return UnityHost.CloneHierarchy(go, parent);
                case Component component:
                    var clone = UnityHost.CloneHierarchy(component.gameObject, parent);
                    var index = component.gameObject.Components.IndexOf(component);
                    return clone.Components[index];
                default:
                    // This is a shallow member copy, so reference-typed fields are shared with the
                    // original; Unity copies such objects through serialization instead.
                    var copy = original.CloneInternal();
                    copy._name = original.name + "(Clone)";
                    return copy;
            }
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static Object FindObjectOfType(Type type)
        {
            // When no active object matches, this stub makes a placeholder instead of returning
            // null as Unity does.
            return FindObjectsOfType(type).FirstOrDefault() ?? UnityHost.CreateScenePlaceholder(type);
        }

        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();

        public static Object[] FindObjectsOfType(Type type)
        {
            return UnityHost.SceneObjects()
                            .Where(go => go.activeInHierarchy)
                            .SelectMany(go => type == typeof(GameObject) ? new Object[] { go } : go.Components.Where(type.IsInstanceOfType).Cast<Object>())
                            .ToArray();
        }
    }
}
