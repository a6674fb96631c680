// Stand-in for UnityEngine.Resources (Unity engine): text assets from the Resources folder next to the build
// (src/Assets/Resources); art and prefabs are blank placeholders made on first load and kept per path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<(string, Type), Object> Loaded = new Dictionary<(string, Type), Object>();

        private static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (typeof(Component).IsAssignableFrom(systemTypeInstance))
            {
                return Load<GameObject>(path)?.GetComponent(systemTypeInstance);
            }

            var key = (path, systemTypeInstance);
            if (Loaded.TryGetValue(key, out var asset))
            {
                return asset;
            }

            var file = FindFile(path);
            if (systemTypeInstance == typeof(TextAsset) || (systemTypeInstance == typeof(Object) && file != null))
            {
                asset = file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) };
            }
            else if (systemTypeInstance == typeof(GameObject) || systemTypeInstance == typeof(Object))
            {
                // With no file under Resources, a GameObject or plain Object load still gives a
                // new blank placeholder here, and any other concrete type always gives a fresh
                // empty instance, while Unity's Resources.Load returns null for a missing asset.
                asset = UnityHost.CreatePrefabPlaceholder(path);
            }
            else if (!systemTypeInstance.IsAbstract)
            {
                asset = (Object)Activator.CreateInstance(systemTypeInstance, true);
                asset.name = Path.GetFileName(path);
            }

            Loaded[key] = asset;
            return asset;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var folder = Path.Combine(Root, path);
            if (!Directory.Exists(folder) || !typeof(T).IsAssignableFrom(typeof(TextAsset)))
            {
                return new T[0];
            }

            return Directory.GetFiles(folder)
                            .OrderBy(f => f, StringComparer.Ordinal)
                            .Select(f => (T)(Object)Load<TextAsset>(Path.Combine(path, Path.GetFileNameWithoutExtension(f))))
                            .ToArray();
        }

        /// <summary>
        /// This finishes at once and frees nothing in this stub, while Unity's unload runs over
        /// later frames.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true, progress = 1f };

        private static string FindFile(string path)
        {
            var folder = Path.GetDirectoryName(Path.Combine(Root, path));
            var name = Path.GetFileName(path);
            return Directory.Exists(folder)
                ? Directory.GetFiles(folder).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name)
                : null;
        }

        internal static void Reset() => Loaded.Clear();
    }

    public class TextAsset : Object
    {
        public TextAsset() : this(string.Empty) { }

        public TextAsset(string text) { this.text = text; }

        public string text { get; }

        public byte[] bytes => System.Text.Encoding.UTF8.GetBytes(text);
    }
}
