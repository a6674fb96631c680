// Not a Unity API: the host's side of the Unity stand-in. It keeps the world of GameObjects, plays frames
// (Start, FixedUpdate, Update, coroutines, LateUpdate, destroys, scene loads), makes blank placeholders for
// scene data and prefabs that are not written (handing each to the host's scene stand-in, PlaceholderMade, before
// the game's code sees it), and records what the game logs and throws.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class UnityHost
    {
        private const string OwnCanvasGroupName = "_canvasGroup";
        private const BindingFlags AllInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<(Type, string, int), MethodInfo> Messages = new Dictionary<(Type, string, int), MethodInfo>();
        private static readonly MethodInfo MemberwiseCloneMethod = typeof(object).GetMethod(nameof(MemberwiseClone), BindingFlags.Instance | BindingFlags.NonPublic);
        private static readonly List<GameObject> World = new List<GameObject>();
        private static readonly List<(Object target, float time)> Destroys = new List<(Object, float)>();
        private static string _pendingScene;
        private static AsyncOperation _pendingOperation;

        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static string ActiveSceneName = "Main";
        internal static event Action Resetting;
        internal static event Action FixedStep;

        /// <summary>The host's scene stand-in: called when a blank placeholder is made, before the game's code sees it, with a
        /// scene object and no path or with a prefab and its Resources path, to furnish what a scene file or a prefab would hold.</summary>
        public static Action<GameObject, string> PlaceholderMade = delegate { };

        /// <summary>Every line the game logs goes here (the player prints it).</summary>
        public static Action<string> Output = Console.WriteLine;

        /// <summary>Exceptions thrown by the game's messages, coroutines and callbacks (logged, as Unity does, and kept here).</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>A fresh world: no objects, time 0, the first scene, PlayerPrefs under dataPath (a new temp folder when null).</summary>
        public static void Reset(string dataPath = null)
        {
            foreach (var go in World)
            {
                go.IsDestroyed = true;
                go.Components.ForEach(c => c.IsDestroyed = true);
            }

            World.Clear();
            Destroys.Clear();
            Coroutines.Clear();
            Exceptions.Clear();
            _pendingScene = null;
            _pendingOperation = null;
            ActiveSceneName = "Main";
            SceneManager.Reset();
            Time.Reset();
            Application.Reset(dataPath ?? Path.Combine(Path.GetTempPath(), "unity-standin-" + Guid.NewGuid().ToString("N")));
            PlayerPrefs.Reload();
            Resources.Reset();
            Resetting?.Invoke();
        }

        /// <summary>Plays frames for the given seconds of game time.</summary>
        public static void Run(float seconds)
        {
            // Each frame here is a fixed 1/targetFrameRate s of game time, not real elapsed time
            // as in Unity. For example, 1 s at 30 fps gives ceil(30 − 0.0001) = 30 frames, and a
            // zero or tiny length still plays one frame.
            var frames = Math.Max(1, (int)Math.Ceiling(seconds / Time.FrameLength - 1e-4));
            for (var i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        /// <summary>Plays one frame.</summary>
        public static void Frame()
        {
            Time.Advance();
            ProcessSceneLoad();

            foreach (var behaviour in Behaviours().Where(b => !b.Started && b.isActiveAndEnabled && b.Awoken))
            {
                behaviour.Started = true;
                if (SendMessage(behaviour, "Start") is IEnumerator routine && behaviour is MonoBehaviour mono)
                {
                    StartCoroutine(mono, routine);
                }
            }

            while (Time.NextFixedStep())
            {
                ForEachRunning("FixedUpdate");
                FixedStep?.Invoke();
            }

            ForEachRunning("Update");
            StepCoroutines();
            ForEachRunning("LateUpdate");

            foreach (var destroy in Destroys.Where(d => d.time <= Time.time + 1e-5f).ToList())
            {
                Destroys.Remove(destroy);
                DestroyNow(destroy.target);
            }

            Time.frameCount++;
        }

        /// <summary>OnApplicationQuit on every behaviour, as when the player closes the game.</summary>
        public static void Quit() => ForEachRunning("OnApplicationQuit", true);

        internal static IEnumerable<GameObject> SceneObjects() => World.Where(go => !go.IsDestroyed).ToList();

        internal static void Register(GameObject go)
        {
            go.SceneName = ActiveSceneName;
            World.Add(go);
        }

        private static IEnumerable<Behaviour> Behaviours() => SceneObjects().SelectMany(go => go.Components.OfType<Behaviour>()).ToList();

        private static void ForEachRunning(string message, bool all = false)
        {
            foreach (var behaviour in Behaviours().Where(b => b.isActiveAndEnabled && b.Awoken && (all || b.Started)))
            {
                if (!behaviour.IsDestroyed)
                {
                    SendMessage(behaviour, message);
                }
            }
        }

        internal static object SendMessage(Component target, string message, params object[] args)
        {
            var method = FindMessage(target.GetType(), message, args.Length);
            if (method == null)
            {
                return null;
            }

            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException ?? e);
                return null;
            }
        }

        /// <summary>Logs an exception the game threw, as Unity does, and keeps it in Exceptions.</summary>
        public static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        private static MethodInfo FindMessage(Type type, string message, int argumentCount)
        {
            var key = (type, message, argumentCount);
            if (!Messages.TryGetValue(key, out var method))
            {
                for (var t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethods(AllInstance).FirstOrDefault(m => m.Name == message && m.GetParameters().Length == argumentCount && !m.IsGenericMethod);
                }

                Messages[key] = method;
            }

            return method;
        }

        #region Activation

        internal static Dictionary<GameObject, bool> ActiveStates(GameObject root)
        {
            return root.transform.SelfAndDescendants().ToDictionary(t => t.gameObject, t => t.gameObject.activeInHierarchy);
        }

        internal static void ApplyActivation(Dictionary<GameObject, bool> before)
        {
            foreach (var pair in before)
            {
                var go = pair.Key;
                var now = go.activeInHierarchy;
                if (go.IsAsset || go.IsDestroyed || now == pair.Value)
                {
                    continue;
                }

                foreach (var behaviour in go.Components.OfType<Behaviour>().ToList())
                {
                    if (now)
                    {
                        Wake(behaviour);
                    }
                    else if (behaviour.Awoken && behaviour.enabled)
                    {
                        SendMessage(behaviour, "OnDisable");
                        StopCoroutines(behaviour);
                    }
                }
            }
        }

        private static void Wake(Behaviour behaviour)
        {
            if (!behaviour.Awoken)
            {
                behaviour.Awoken = true;
                SendMessage(behaviour, "Awake");
            }

            if (behaviour.enabled && !behaviour.IsDestroyed && behaviour.gameObject.activeInHierarchy)
            {
                SendMessage(behaviour, "OnEnable");
            }
        }

        private static void StopCoroutines(Behaviour behaviour)
        {
            foreach (var coroutine in Coroutines.Where(c => ReferenceEquals(c.Owner, behaviour)))
            {
                coroutine.Done = true;
            }
        }

        #endregion

        #region Components and placeholders

        internal static Component AddComponent(GameObject go, Type type, HashSet<Type> placeholderPath)
        {
            if (type == typeof(Transform) || type == typeof(RectTransform))
            {
                return go.transform;
            }

            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                throw new ArgumentException($"AddComponent: {type} is not a concrete component type");
            }

            var component = (Component)Activator.CreateInstance(type, true);
            component.GameObjectInternal = go;
            go.Components.Add(component);
            if (placeholderPath != null)
            {
                placeholderPath.Add(type);
                Fill(component, go, placeholderPath);
                placeholderPath.Remove(type);
            }

            if (component is Behaviour behaviour && !go.IsAsset && go.activeInHierarchy)
            {
                Wake(behaviour);
            }

            return component;
        }

        internal static Component CreateScenePlaceholder(Type type)
        {
            if (type == typeof(GameObject))
            {
                return null;
            }

            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                return null;
            }

            var go = new GameObject(type.Name) { IsPlaceholder = true, ActiveSelfInternal = false };
            var component = AddComponent(go, type, new HashSet<Type>());
            PlaceholderMade(go, null);
            go.SetActive(true);
            return component;
        }

        internal static bool IsProjectType(Type type) => type.Assembly != typeof(UnityHost).Assembly;

        private static void Fill(object target, GameObject owner, HashSet<Type> path)
        {
            if (path.Count > 8)
            {
                return;
            }

            for (var t = target.GetType(); t != null && IsProjectType(t); t = t.BaseType)
            {
                foreach (var field in t.GetFields(AllInstance))
                {
                    if (!IsSerialized(field) || field.IsInitOnly || field.IsLiteral || field.GetValue(target) != null)
                    {
                        continue;
                    }

                    var value = MakeBlank(field.FieldType, field.Name, owner, path);
                    if (value != null)
                    {
                        field.SetValue(target, value);
                    }
                }
            }
        }

        private static bool IsSerialized(FieldInfo field) => (field.IsPublic && !field.IsNotSerialized) || field.IsDefined(typeof(SerializeField), false);

        private static object MakeBlank(Type type, string name, GameObject owner, HashSet<Type> path)
        {
            if (type == typeof(string))
            {
                return string.Empty;
            }

            // In this stub, an array of entries keyed by one enum field gets one entry per enum
            // member, and each entry is filled under a child named after its member, where Unity
            // would give an empty array.
            if (type.IsArray && type.GetArrayRank() == 1 && IsSerializableEntry(type.GetElementType(), path, out var key))
            {
                var members = Enum.GetValues(key.FieldType);
                var entries = Array.CreateInstance(type.GetElementType(), members.Length);
                for (var i = 0; i < members.Length; i++)
                {
                    var entry = Activator.CreateInstance(type.GetElementType());
                    key.SetValue(entry, members.GetValue(i));
                    path.Add(entry.GetType());
                    Fill(entry, Child(owner, members.GetValue(i).ToString()).gameObject, path);
                    path.Remove(entry.GetType());
                    entries.SetValue(entry, i);
                }

                return entries;
            }

            if (type.IsArray && type.GetArrayRank() == 1)
            {
                var element = MakeBlank(type.GetElementType(), name, owner, path);
                // A serialized array here gets one blank element whenever one can be made, where
                // Unity gives an empty array.
                var array = Array.CreateInstance(type.GetElementType(), element != null ? 1 : 0);
                if (array.Length == 1)
                {
                    array.SetValue(element, 0);
                }

                return array;
            }

            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                var elementType = type.GetGenericArguments()[0];
                if (typeof(Object).IsAssignableFrom(elementType))
                {
                    var element = MakeBlank(elementType, name, owner, path);
                    if (element != null)
                    {
                        list.Add(element);
                    }
                }

                return list;
            }

            // A serialized GameObject or component field left null gets a new placeholder child
            // named after the field here, and a component field gets that component on the child,
            // while in Unity an unassigned reference stays null.
            if (type == typeof(GameObject))
            {
                return Child(owner, name).gameObject;
            }

            if (type == typeof(CanvasGroup) && name == OwnCanvasGroupName)
            {
                // A view's own group sits on the view's object, above its controls, as in a scene.
                return owner.GetComponents<CanvasGroup>().FirstOrDefault() ?? owner.AddComponent<CanvasGroup>();
            }

            if (typeof(Component).IsAssignableFrom(type))
            {
                if (type.IsAbstract || path.Contains(type))
                {
                    return null;
                }

                var child = Child(owner, name);
                return type == typeof(Transform) || type == typeof(RectTransform) ? child : AddComponent(child.gameObject, type, path);
            }

            if (typeof(Object).IsAssignableFrom(type))
            {
                if (type.IsAbstract || type == typeof(TextAsset) || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
                {
                    return null;
                }

                var asset = (Object)Activator.CreateInstance(type, true);
                asset.name = name;
                return asset;
            }

            if (type.IsClass && IsProjectType(type) && type.IsDefined(typeof(SerializableAttribute), false) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null && !path.Contains(type))
            {
                var instance = Activator.CreateInstance(type);
                path.Add(type);
                Fill(instance, owner, path);
                path.Remove(type);
                return instance;
            }

            return null;
        }

        /// <summary>A serializable project class keyed by one enum field (a tab bar's tab, a league's row) whose objects can
        /// all be made: an array of them holds one entry per enum member, its objects under a child named after the member.</summary>
        private static bool IsSerializableEntry(Type type, HashSet<Type> path, out FieldInfo key)
        {
            key = null;
            if (!type.IsClass || !IsProjectType(type) || !type.IsDefined(typeof(SerializableAttribute), false) || type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null || path.Contains(type))
            {
                return false;
            }

            var fields = type.GetFields(AllInstance).Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField), false)).ToList();
            var keys = fields.Where(f => f.FieldType.IsEnum).ToList();
            key = keys.Count == 1 && fields.All(f => !typeof(Object).IsAssignableFrom(f.FieldType) || !f.FieldType.IsAbstract) ? keys[0] : null;
            return key != null;
        }

        private static Transform Child(GameObject owner, string name)
        {
            var child = new GameObject(name, owner.IsAsset) { IsPlaceholder = true };
            child.transform.SetParent(owner.transform, false);
            return child.transform;
        }

        internal static GameObject CreatePrefabPlaceholder(string path)
        {
            var prefab = new GameObject(Path.GetFileName(path), true) { IsPlaceholder = true };
            PlaceholderMade(prefab, path);
            return prefab;
        }

        internal static Component AddPlaceholderComponent(GameObject go, Type type)
        {
            return typeof(Component).IsAssignableFrom(type) && !type.IsAbstract ? AddComponent(go, type, new HashSet<Type>()) : null;
        }

        #endregion

        #region UI

        /// <summary>The enabled CanvasGroups on the object and above it, nearest first: as in Unity UI, a Selectable is interactable, a
        /// pointer reaches an object and it shows only while every one of them lets it.</summary>
        public static IEnumerable<CanvasGroup> CanvasGroups(Transform transform)
        {
            // Every enabled group up to the root counts here, with no stop at a group set to
            // ignore its parents, unlike Unity, where ignoreParentGroups cuts off the groups
            // above.
            for (var t = transform; t != null; t = t.parent)
            {
                foreach (var group in t.gameObject.GetComponents<CanvasGroup>().Where(g => g.enabled))
                {
                    yield return group;
                }
            }
        }

        #endregion

        #region Instantiate and Destroy

        internal static GameObject CloneHierarchy(GameObject source, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            var clones = new List<GameObject>();
            foreach (var transform in source.transform.SelfAndDescendants())
            {
                var original = transform.gameObject;
                var clone = new GameObject(original == source ? original.name + "(Clone)" : original.name, true)
                {
                    IsPlaceholder = original.IsPlaceholder,
                    ActiveSelfInternal = original.ActiveSelfInternal,
                    layer = original.layer,
                    tag = original.tag
                };
                clone.Components.Clear();
                foreach (var component in original.Components)
                {
                    var copy = (Component)component.CloneInternal();
                    copy.GameObjectInternal = clone;
                    copy.IsDestroyed = false;
                    if (copy is Behaviour behaviour)
                    {
                        behaviour.Awoken = false;
                        behaviour.Started = false;
                    }

                    if (copy is Transform copiedTransform)
                    {
                        copiedTransform.Parent = null;
                        copiedTransform.Children = new List<Transform>();
                    }

                    clone.Components.Add(copy);
                    map[component] = copy;
                }

                map[original] = clone;
                clones.Add(clone);
            }

            foreach (var transform in source.transform.SelfAndDescendants().Skip(1))
            {
                var cloneTransform = (Transform)map[transform];
                cloneTransform.Parent = (Transform)map[transform.Parent];
                cloneTransform.Parent.Children.Add(cloneTransform);
            }

            foreach (var component in clones.SelectMany(c => c.Components))
            {
                Remap(component, map);
            }

            var root = clones[0];
            if (parent != null && parent.gameObject.IsAsset)
            {
                // An object instantiated into a prefab becomes a part of that prefab.
                root.transform.Parent = parent;
                parent.Children.Add(root.transform);
                return root;
            }

            root.IsAsset = false;
            Register(root);
            if (parent != null)
            {
                root.transform.Parent = parent;
                parent.Children.Add(root.transform);
                root.SceneName = parent.gameObject.SceneName;
            }

            foreach (var clone in clones.Skip(1))
            {
                clone.IsAsset = false;
                World.Add(clone);
                clone.SceneName = root.SceneName;
            }

            foreach (var clone in clones.Where(c => c.activeInHierarchy))
            {
                foreach (var behaviour in clone.Components.OfType<Behaviour>().ToList())
                {
                    Wake(behaviour);
                }
            }

            return root;
        }

        private static void Remap(object target, Dictionary<Object, Object> map)
        {
            for (var t = target.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (var field in t.GetFields(AllInstance))
                {
                    if (field.DeclaringType == typeof(Component) || field.DeclaringType == typeof(Transform) || field.IsInitOnly)
                    {
                        continue;
                    }

                    var value = field.GetValue(target);
                    if (value is Object o && map.TryGetValue(o, out var mapped))
                    {
                        field.SetValue(target, mapped);
                    }
                    else if (value is UnityEventBase)
                    {
                        // The listeners added at run time are not serialized: the copy's event starts without them, its own.
                        field.SetValue(target, Activator.CreateInstance(value.GetType()));
                    }
                    else if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
                    {
                        var copy = (Array)array.Clone();
                        for (var i = 0; i < copy.Length; i++)
                        {
                            if (copy.GetValue(i) is Object element && map.TryGetValue(element, out var mappedElement))
                            {
                                copy.SetValue(mappedElement, i);
                            }
                        }

                        field.SetValue(target, copy);
                    }
                    else if (value is Array entries && IsSerialized(field) && IsSerializableClass(entries.GetType().GetElementType()))
                    {
                        var copy = (Array)entries.Clone();
                        for (var i = 0; i < copy.Length; i++)
                        {
                            copy.SetValue(CopySerializable(copy.GetValue(i), map), i);
                        }

                        field.SetValue(target, copy);
                    }
                    else if (value != null && IsSerialized(field) && IsSerializableClass(value.GetType()))
                    {
                        field.SetValue(target, CopySerializable(value, map));
                    }
                    else if (value is IList list && value.GetType().IsGenericType && typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]))
                    {
                        var copy = (IList)Activator.CreateInstance(value.GetType());
                        foreach (var element in list)
                        {
                            copy.Add(element is Object e && map.TryGetValue(e, out var m) ? m : element);
                        }

                        field.SetValue(target, copy);
                    }
                }
            }
        }

        /// <summary>A serializable project class held by a serialized field is copied with its object (its references to the
        /// object's own parts pointing at the copy's), as Unity's Instantiate does.</summary>
        private static bool IsSerializableClass(Type type)
        {
            return type.IsClass && IsProjectType(type) && type.Namespace?.StartsWith("System") != true && !typeof(Delegate).IsAssignableFrom(type)
                   && type.IsDefined(typeof(SerializableAttribute), false);
        }

        private static object CopySerializable(object value, Dictionary<Object, Object> map)
        {
            if (value == null)
            {
                return null;
            }

            // MemberwiseClone copies every field of the nested object, non-serialized ones too,
            // while Unity's Instantiate rebuilds it from its serialized fields only.
            var copy = MemberwiseCloneMethod.Invoke(value, null);
            Remap(copy, map);
            return copy;
        }

        internal static void ScheduleDestroy(Object target, float delay)
        {
            Destroys.Add((target, Time.time + delay));
        }

        internal static void DestroyNow(Object target)
        {
            if (target.IsDestroyed)
            {
                return;
            }

            switch (target)
            {
                case GameObject go:
                    var all = go.transform.SelfAndDescendants().Select(t => t.gameObject).ToList();
                    foreach (var behaviour in all.Where(g => g.activeInHierarchy).SelectMany(g => g.Components.OfType<Behaviour>()).Where(b => b.Awoken && b.enabled).ToList())
                    {
                        SendMessage(behaviour, "OnDisable");
                    }

                    foreach (var behaviour in all.SelectMany(g => g.Components.OfType<Behaviour>()).Where(b => b.Awoken).ToList())
                    {
                        SendMessage(behaviour, "OnDestroy");
                    }

                    go.transform.Parent?.Children.Remove(go.transform);
                    foreach (var g in all)
                    {
                        foreach (var component in g.Components)
                        {
                            component.IsDestroyed = true;
                            if (component is Behaviour b)
                            {
                                StopCoroutines(b);
                            }
                        }

                        g.IsDestroyed = true;
                        World.Remove(g);
                    }

                    break;
                // Destroying a Transform destroys its whole GameObject in this stub, while Unity
                // refuses to destroy a Transform and logs an error.
                case Transform transform:
                    DestroyNow(transform.gameObject);
                    break;
                case Component component:
                    if (component is Behaviour behaviourComponent)
                    {
                        if (behaviourComponent.Awoken && behaviourComponent.isActiveAndEnabled)
                        {
                            SendMessage(behaviourComponent, "OnDisable");
                        }

                        if (behaviourComponent.Awoken)
                        {
                            SendMessage(behaviourComponent, "OnDestroy");
                        }

                        StopCoroutines(behaviourComponent);
                    }

                    component.gameObject?.Components.Remove(component);
                    component.IsDestroyed = true;
                    break;
                default:
                    target.IsDestroyed = true;
                    break;
            }
        }

        #endregion

        #region Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine(owner, routine);
            Coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        private static void StepCoroutines()
        {
            foreach (var coroutine in Coroutines.ToList())
            {
                if (!coroutine.Done && IsDue(coroutine))
                {
                    Step(coroutine);
                }
            }

            Coroutines.RemoveAll(c => c.Done);
        }

        private static bool IsDue(Coroutine coroutine)
        {
            if (coroutine.Owner.IsDestroyed)
            {
                coroutine.Done = true;
                return false;
            }

            switch (coroutine.Waiting)
            {
                case WaitForSeconds _:
                    return Time.time + 1e-5f >= coroutine.ResumeTime;
                case Coroutine other:
                    return other.Done;
                case CustomYieldInstruction custom:
                    return !custom.keepWaiting;
                case AsyncOperation operation:
                    return operation.isDone;
                // Any other yielded value, null included, resumes in a later frame's coroutine
                // step, after Update. In Unity, WaitForEndOfFrame resumes at the end of the same
                // frame and WaitForFixedUpdate resumes after the next FixedUpdate.
                default:
                    return Time.frameCount > coroutine.StepFrame;
            }
        }

        private static void Step(Coroutine coroutine)
        {
            coroutine.StepFrame = Time.frameCount;
            while (!coroutine.Done)
            {
                var top = coroutine.Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    coroutine.Done = true;
                    Report(e);
                    return;
                }

                if (!moved)
                {
                    coroutine.Stack.Pop();
                    if (coroutine.Stack.Count == 0)
                    {
                        coroutine.Done = true;
                    }

                    continue;
                }

                var current = top.Current;
                coroutine.Waiting = current;
                if (current is WaitForSeconds wait)
                {
                    coroutine.ResumeTime = Time.time + wait.Seconds;
                }
                else if (current is IEnumerator nested && !(current is CustomYieldInstruction))
                {
                    coroutine.Stack.Push(nested);
                    continue;
                }

                return;
            }
        }

        #endregion

        #region Scenes

        internal static void QueueSceneLoad(string sceneName, AsyncOperation operation)
        {
            _pendingScene = sceneName;
            _pendingOperation = operation;
        }

        private static void ProcessSceneLoad()
        {
            if (_pendingScene == null)
            {
                return;
            }

            var operation = _pendingOperation;
            if (operation != null && operation.progress < 0.9f)
            {
                // Progress climbs a fixed 0.3 per frame here (0.3, 0.6, 0.9 over three frames),
                // while Unity's progress follows the real load. As in Unity, it then holds at 0.9
                // until allowSceneActivation is set.
                operation.progress = Math.Min(0.9f, operation.progress + 0.3f);
                return;
            }

            if (operation != null && !operation.allowSceneActivation)
            {
                return;
            }

            var sceneName = _pendingScene;
            _pendingScene = null;
            _pendingOperation = null;
            // Loading a scene here only destroys the old scene's root objects and renames the
            // active scene. No objects come from a scene file, unlike Unity, which builds the new
            // scene's objects before sceneLoaded fires.
            foreach (var root in SceneObjects().Where(go => go.SceneName != null && go.transform.parent == null))
            {
                DestroyNow(root);
            }

            ActiveSceneName = sceneName;
            Debug.Log($"[Unity] scene loaded: {sceneName}");
            if (operation != null)
            {
                operation.progress = 1f;
                operation.isDone = true;
            }

            try
            {
                SceneManager.RaiseSceneLoaded(sceneName);
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        #endregion
    }
}
