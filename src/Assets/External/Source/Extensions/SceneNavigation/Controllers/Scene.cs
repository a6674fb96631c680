/*
 * Stores a factory for an infrastructure object and builds it on demand; Infrastructure stays null
 * until CreateInfrastucture runs, and each call replaces it with whatever the factory returns.
 */
using System;
using Engine.Extensions.SceneNavigation.Interfaces;
using Engine.Infrastructure.Interfaces;

namespace Engine.Extensions.SceneNavigation.Controllers
{
	public class Scene : IScene
	{
		public Scene(Func<IInfrastructure> infrastructureCreator)
		{
			InfrastructureCreator = infrastructureCreator;
		}

		public IInfrastructure         Infrastructure        { get; private set; }
		public Func<IInfrastructure>   InfrastructureCreator { get; }
		public void CreateInfrastucture()
		{
			Infrastructure = InfrastructureCreator.Invoke();
		}
	}
}
