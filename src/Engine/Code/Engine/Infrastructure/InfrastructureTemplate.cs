/*
 * Base class for infrastructure objects. It creates its own UnityEventMediator and forwards frame
 * updates, pause changes and quit to it. Subclasses supply Initialization. Dispose first stops all
 * coroutines on the injected Unity API, then disposes the mediator.
 */
using Engine.Extensions.Unity.Interfaces;
using Engine.Extensions.Unity.UnityApi.Interfaces;
using Engine.Extensions.Unity.UnityEventMediator.Controllers;
using Engine.Extensions.Unity.UnityEventMediator.Interfaces;
using Engine.Infrastructure.Interfaces;

namespace Engine.Infrastructure
{
    public abstract class InfrastructureTemplate : IInfrastructure
    {
        protected readonly IUnityAPI UnityApi;
        protected readonly IUnityEventMediator UnityEventMediator;
        public abstract void Initialization();

        protected InfrastructureTemplate(IUnityAPI unityApi)
        {
            UnityApi = unityApi;
            // The mediator is built here, not passed in, so each infrastructure instance gets a
            // separate one.
            UnityEventMediator = new UnityEventMediator();
        }

        public virtual void CustomUpdate(float deltaTime)
        {
            UnityEventMediator?.CustomUpdate(deltaTime);
        }

        public virtual void OnApplicationPause(bool pauseStatus)
        {
            UnityEventMediator?.OnApplicationPause(pauseStatus);
        }

        public virtual void OnApplicationQuit()
        {
            UnityEventMediator?.OnApplicationQuit();
        }

        public virtual void Dispose()
        {
            // unityApi is used here without a null check, so the constructor must receive a
            // non-null value for Dispose to complete.
            UnityApi.StopAllCoroutines();
            UnityEventMediator?.Dispose();
        }
    }
}
