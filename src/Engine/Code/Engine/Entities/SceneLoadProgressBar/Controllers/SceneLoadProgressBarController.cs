/*
 * Sends the scene navigation's load progress to the bound view. Bind first; Initialization then
 * sends the current value and enables the per-frame updates in CustomUpdate. If no binder was
 * given, every send is skipped.
 */
using Engine.Entities.SceneLoadProgressBar.Enums;
using Engine.Entities.SceneLoadProgressBar.Interfaces;
using Engine.Extensions.SceneNavigation.Interfaces;
using Engine.LBV.Interfaces;

namespace Engine.Entities.SceneLoadProgressBar.Controllers
{
    public class SceneLoadProgressBarController<TSceneType> : ISceneLoadProgressBarController where TSceneType : struct
    {
        private readonly ISceneNavigation<TSceneType> _sceneNavigation;

        private IBinder<ESceneLoadProgressBarLogicUnit> _binder;

        /// <summary>
        /// Stays false until Initialization, so CustomUpdate sends nothing before then.
        /// </summary>
        private bool _initialized;

        public SceneLoadProgressBarController(ISceneNavigation<TSceneType> sceneNavigation)
        {
            _sceneNavigation = sceneNavigation;
        }

        public void BinderInitialize(IBinder<ESceneLoadProgressBarLogicUnit> binder)
        {
            _binder = binder;
        }

        public void Initialization()
        {
            _initialized = true;
            // Sends the value right away so the view is current before the first CustomUpdate.
            _binder?.InvokeEvent(ESceneLoadProgressBarLogicUnit.SetProgress, _sceneNavigation.SceneLoadingProgress);
        }

        public void CustomUpdate(float deltaTime)
        {
            if (_initialized)
            {
                _binder?.InvokeEvent(ESceneLoadProgressBarLogicUnit.SetProgress, _sceneNavigation.SceneLoadingProgress);
            }
        }
    }
}
