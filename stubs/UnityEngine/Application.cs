// Stand-in for UnityEngine.Application (Unity engine): frame rate, data paths and the system language.
namespace UnityEngine
{
    public enum SystemLanguage
    {
        English = 10,
        Russian = 30,
        Unknown = 42
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static string persistentDataPath { get; private set; }
        public static string streamingAssetsPath => System.IO.Path.Combine(System.AppContext.BaseDirectory, "StreamingAssets");
        /// <summary>
        /// Settable here; read-only in Unity.
        /// </summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        /// <summary>
        /// Only logs the URL, where Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log($"[Unity] open URL: {url}");

        internal static void Reset(string dataPath)
        {
            targetFrameRate = -1;
            runInBackground = false;
            persistentDataPath = dataPath;
            System.IO.Directory.CreateDirectory(dataPath);
        }
    }
}
