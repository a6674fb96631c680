// Stand-in for UnityEngine.SceneManagement (Unity engine): scenes are names; loading ends the old scene's objects and raises sceneLoaded.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene { name = UnityHost.ActiveSceneName };

        public static void LoadScene(string sceneName) => UnityHost.QueueSceneLoad(sceneName, null);

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var operation = new AsyncOperation();
            UnityHost.QueueSceneLoad(sceneName, operation);
            return operation;
        }

        /// <summary>
        /// Every load is reported as Single, since neither LoadScene nor LoadSceneAsync here takes
        /// a mode, while Unity reports the mode the load used.
        /// </summary>
        internal static void RaiseSceneLoaded(string sceneName) => sceneLoaded?.Invoke(new Scene { name = sceneName }, LoadSceneMode.Single);

        internal static void Reset() => sceneLoaded = null;
    }
}
