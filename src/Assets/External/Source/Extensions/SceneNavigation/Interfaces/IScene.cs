/*
 * Declares a scene that builds and then exposes its IInfrastructure.
 */
using Engine.Infrastructure.Interfaces;

namespace Engine.Extensions.SceneNavigation.Interfaces
{
    public interface IScene
    {
        IInfrastructure Infrastructure { get; }

        void CreateInfrastucture();
    }
}
