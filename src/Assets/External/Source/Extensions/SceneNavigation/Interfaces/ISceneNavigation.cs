/*
 * Declares navigation between scenes registered under struct keys and updated each tick, with a
 * designated loading scene, synchronous or asynchronous loads, and readable loading progress.
 */
using Engine.Extensions.Unity.Interfaces;

namespace Engine.Extensions.SceneNavigation.Interfaces
{
    public interface ISceneNavigation<TSceneType> : IUpdatable where TSceneType : struct
    {
        bool SceneIsLoading { get; }
        float SceneLoadingProgress { get; }

        void AddScene(TSceneType sceneType, IScene scene);
        void SetLoadingScene(TSceneType sceneType, IScene loadingScene);
        void LoadScene(TSceneType sceneType);
        void LoadSceneAsync(TSceneType sceneType);
    }
}
