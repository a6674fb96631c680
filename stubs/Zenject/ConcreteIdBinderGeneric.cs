// Stand-in for Zenject.ConcreteIdBinderGeneric<TContract> (Zenject): what Bind/Rebind return; binds the contract to a concrete type or to an instance.
namespace Zenject
{
    public class ConcreteIdBinderGeneric<TContract>
    {
        private readonly DiContainer _container;

        internal ConcreteIdBinderGeneric(DiContainer container)
        {
            _container = container;
        }

        public FromBinderGeneric<TConcrete> To<TConcrete>() where TConcrete : TContract
        {
            _container.SetProvider(typeof(TContract), () => _container.Instantiate(typeof(TConcrete)));
            return new FromBinderGeneric<TConcrete>(_container, typeof(TContract));
        }

        public void FromInstance(TContract instance)
        {
            _container.SetProvider(typeof(TContract), () => instance);
        }
    }
}
