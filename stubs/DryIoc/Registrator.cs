// Stand-in for DryIoc.Registrator of DryIoc: the Register* extension methods.
namespace DryIoc
{
    /// <summary>
    /// Registration shortcuts over <see cref="IRegistrator"/>.
    /// </summary>
    public static class Registrator
    {
        public static void Register(this IRegistrator registrator, Type serviceType, Type implementationType, Reuse reuse = null,
            Made made = null, Setup setup = null, IfAlreadyRegistered? ifAlreadyRegistered = null, object serviceKey = null)
        {
            registrator.Register(new ReflectionFactory(implementationType, reuse, made, setup), serviceType, serviceKey, ifAlreadyRegistered);
        }

        public static void Register(this IRegistrator registrator, Type serviceAndImplementationType, Reuse reuse = null,
            Made made = null, Setup setup = null, IfAlreadyRegistered? ifAlreadyRegistered = null, object serviceKey = null)
        {
            registrator.Register(serviceAndImplementationType, serviceAndImplementationType, reuse, made, setup, ifAlreadyRegistered, serviceKey);
        }

        public static void Register<TService, TImplementation>(this IRegistrator registrator, Reuse reuse = null, Made made = null,
            Setup setup = null, IfAlreadyRegistered? ifAlreadyRegistered = null, object serviceKey = null) where TImplementation : TService
        {
            registrator.Register(typeof(TService), typeof(TImplementation), reuse, made, setup, ifAlreadyRegistered, serviceKey);
        }

        public static void Register<TService>(this IRegistrator registrator, Reuse reuse = null, Made made = null,
            Setup setup = null, IfAlreadyRegistered? ifAlreadyRegistered = null, object serviceKey = null)
        {
            registrator.Register(typeof(TService), typeof(TService), reuse, made, setup, ifAlreadyRegistered, serviceKey);
        }

        /// <summary>
        /// Registers one factory under every service type, so a singleton is shared by all of them.
        /// </summary>
        public static void RegisterMany(this IRegistrator registrator, Type[] serviceTypes, Type implementationType, Reuse reuse = null,
            Made made = null, Setup setup = null, IfAlreadyRegistered? ifAlreadyRegistered = null, object serviceKey = null)
        {
            var factory = new ReflectionFactory(implementationType, reuse, made, setup);
            foreach (var serviceType in serviceTypes)
            {
                registrator.Register(factory, serviceType, serviceKey, ifAlreadyRegistered);
            }
        }

        public static void RegisterDelegate(this IRegistrator registrator, Type serviceType, Func<IResolverContext, object> factoryDelegate,
            Reuse reuse = null, Setup setup = null, IfAlreadyRegistered? ifAlreadyRegistered = null, object serviceKey = null)
        {
            // Neither this method nor DelegateFactory checks that the delegate's result is of
            // serviceType. DryIoc checks this when it resolves such a registration and throws a
            // ContainerException on a mismatch.
            registrator.Register(new DelegateFactory(factoryDelegate, reuse, setup), serviceType, serviceKey, ifAlreadyRegistered);
        }

        public static void RegisterDelegate<TService>(this IRegistrator registrator, Func<IResolverContext, TService> factoryDelegate,
            Reuse reuse = null, Setup setup = null, IfAlreadyRegistered? ifAlreadyRegistered = null, object serviceKey = null)
        {
            registrator.RegisterDelegate(typeof(TService), r => factoryDelegate(r), reuse, setup, ifAlreadyRegistered, serviceKey);
        }

        public static void RegisterInstance(this IRegistrator registrator, Type serviceType, object instance,
            IfAlreadyRegistered? ifAlreadyRegistered = null, Setup setup = null, object serviceKey = null)
        {
            registrator.Register(new InstanceFactory(instance, setup), serviceType, serviceKey, ifAlreadyRegistered);
        }

        public static void RegisterInstance<TService>(this IRegistrator registrator, TService instance,
            IfAlreadyRegistered? ifAlreadyRegistered = null, Setup setup = null, object serviceKey = null)
        {
            registrator.RegisterInstance(typeof(TService), instance, ifAlreadyRegistered, setup, serviceKey);
        }

        /// <summary>
        /// Puts the instance in place of the service's default registration.
        /// </summary>
        public static void Use<TService>(this IRegistrator registrator, TService instance)
        {
            registrator.RegisterInstance(typeof(TService), instance, IfAlreadyRegistered.Replace);
        }

        public static bool IsRegistered(this IRegistrator registrator, Type serviceType) => registrator.IsRegistered(serviceType, null);

        public static bool IsRegistered<TService>(this IRegistrator registrator, object serviceKey = null) =>
            registrator.IsRegistered(typeof(TService), serviceKey);

        public static void Unregister<TService>(this IRegistrator registrator, object serviceKey = null) =>
            registrator.Unregister(typeof(TService), serviceKey);

        public static void ClearCache<TService>(this IContainer container, object serviceKey = null) =>
            container.ClearCache(typeof(TService), serviceKey);
    }
}
