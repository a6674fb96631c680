// Stand-in for Zenject.FromBinderGeneric<TConcrete> (Zenject): what To<TConcrete> returns; AsSingle makes one lazy instance per container and concrete type.
using System;

namespace Zenject
{
    public class FromBinderGeneric<TConcrete>
    {
        private readonly DiContainer _container;
        private readonly Type _contract;

        internal FromBinderGeneric(DiContainer container, Type contract)
        {
            _container = container;
            _contract = contract;
        }

        public void AsSingle()
        {
            _container.SetProvider(_contract, () => _container.Single(typeof(TConcrete)));
        }
    }
}
