/*
 * Base for per-type singleton bootstrappers. The first instance of each T survives scene loads and
 * runs Initialize. Any later instance destroys its GameObject before initializing. Subclasses
 * supply the setup steps, and the Unity lifecycle hooks are empty virtuals they may override.
 */
using Engine.Extensions.SceneNavigation.Interfaces;
using Engine.Infrastructure.Interfaces;
using General.Enums;
using UnityEngine;

namespace Engine.Bootstrapper
{
    public abstract class BootstrapperTemplate<T> : MonoBehaviour where T : BootstrapperTemplate<T>
    {
        /// <summary>
        /// A static field in a generic class is separate for each closed type, so every subclass T
        /// has its own instance slot.
        /// </summary>
        private static T _instance;

        protected SharedContainer SharedContainer { get; set; }

        protected ISceneNavigation<ESceneType> SceneNavigation { get; set; }

        protected IInfrastructure CurrentInfrastructure { get; set; }

        private void Awake()
        {
            if (_instance != null)
            {
                // The return stops a duplicate from claiming the slot or running Initialize.
                Destroy(gameObject);
                return;
            }

            _instance = (T) this;
            DontDestroyOnLoad(gameObject);

            Initialize();
        }

        protected abstract void Initialize();

        protected abstract void ConfigureApplication();

        protected abstract void ConfigureNavigation();

        protected virtual void Update()
        {
        }

        protected virtual void OnApplicationQuit()
        {
        }

        protected virtual void OnApplicationPause(bool pauseStatus)
        {
        }
    }
}
