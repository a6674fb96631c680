// Stand-in for Zenject.DiContainer (Zenject): bindings by contract type, constructor injection, lazy singletons, and a parent container whose bindings it sees.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Zenject
{
    public class DiContainer
    {
        private readonly Dictionary<Type, Func<object>> _providers = new Dictionary<Type, Func<object>>();
        private readonly Dictionary<Type, object> _singletons = new Dictionary<Type, object>();
        private readonly HashSet<Type> _creating = new HashSet<Type>();

        public DiContainer Parent { get; set; }

        public ConcreteIdBinderGeneric<TContract> Bind<TContract>()
        {
            if (_providers.ContainsKey(typeof(TContract)))
            {
                // A second binding of one contract throws here; Zenject accepts several and fails
                // only when a single Resolve meets more than one.
                throw new InvalidOperationException("Zenject: " + typeof(TContract) + " is already bound in this container (use Rebind)");
            }

            return new ConcreteIdBinderGeneric<TContract>(this);
        }

        public ConcreteIdBinderGeneric<TContract> Rebind<TContract>()
        {
            _providers.Remove(typeof(TContract));
            return Bind<TContract>();
        }

        public TContract Resolve<TContract>()
        {
            return (TContract)Resolve(typeof(TContract));
        }

        internal void SetProvider(Type contract, Func<object> provider)
        {
            _providers[contract] = provider;
        }

        internal object Single(Type concrete)
        {
            if (!_singletons.TryGetValue(concrete, out object instance))
            {
                _singletons[concrete] = instance = Instantiate(concrete);
            }

            return instance;
        }

        internal object Instantiate(Type concrete)
        {
            ConstructorInfo constructor = concrete.GetConstructors().OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();

            if (constructor == null)
            {
                throw new InvalidOperationException("Zenject: " + concrete + " has no public constructor");
            }

            if (!_creating.Add(concrete))
            {
                throw new InvalidOperationException("Zenject: circular dependency while creating " + concrete);
            }

            try
            {
                // Only constructor parameters are injected; Zenject also fills [Inject] fields,
                // properties and methods.
                object[] arguments = constructor.GetParameters().Select(parameter => Resolve(parameter.ParameterType)).ToArray();
                return constructor.Invoke(BindingFlags.DoNotWrapExceptions, null, arguments, null);
            }
            finally
            {
                _creating.Remove(concrete);
            }
        }

        private object Resolve(Type contract)
        {
            if (contract == typeof(DiContainer))
            {
                return this;
            }

            for (DiContainer container = this; container != null; container = container.Parent)
            {
                if (container._providers.TryGetValue(contract, out Func<object> provider))
                {
                    return provider();
                }
            }

            // Zenject throws ZenjectException in this case rather than InvalidOperationException.
            throw new InvalidOperationException("Zenject: nothing is bound to " + contract);
        }
    }
}
