using Engine.Extensions.Unity.UnityApi.Interfaces;
using Engine.Infrastructure;
using Zenject;

namespace Infrastructures
{
    public class LobbyInfrastructure : InfrastructureTemplate
    {
        private readonly DiContainer _container;

        public LobbyInfrastructure(SharedContainer sharedContainer) : base(sharedContainer.Container.Resolve<IUnityAPI>())
        {
            _container = new DiContainer();
            sharedContainer.Inject(_container);
        }

        public override void Initialization()
        {
        }
    }
}
