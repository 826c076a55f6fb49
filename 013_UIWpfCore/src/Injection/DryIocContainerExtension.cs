/*
 * Adapts a DryIoc IContainer to Prism's IContainerExtension, so Prism registers and resolves
 * services through that one container. Every registration method forwards to the wrapped container
 * with the matching DryIoc reuse and returns this for chaining. Every Resolve and IsRegistered
 * call forwards directly, and the named overloads pass the Prism name as the DryIoc service key.
 * Scopes are not supported: CurrentScope and CreateScope throw NotImplementedException.
 */
using DryIoc;
using Prism.Ioc;
using System;
using System.Linq;

namespace UI.WpfCore.Injection
{
    public class DryIocContainerExtension : IContainerExtension<IContainer>
    {
        public IContainer Instance { get; }

        public DryIocContainerExtension(IContainer container)
        {
            this.Instance = container;
        }

        /// <summary>
        /// Registrations go straight to the wrapped container as they are made, so there is nothing
        /// left to finalize.
        /// </summary>
        public void FinalizeExtension()
        {
        }

        public IScopedProvider CurrentScope
        {
            get
            {
                throw new NotImplementedException("Scoped containers not used in this application");
            }
        }

        public IScopedProvider CreateScope()
        {
            throw new NotImplementedException("Scoped containers not used in this application");
        }

        public IContainerRegistry RegisterInstance(Type type, object instance)
        {
            this.Instance.RegisterInstance(type,instance);

            return this;
        }

        public IContainerRegistry RegisterInstance(Type type, object instance, string name)
        {
            this.Instance.RegisterInstance(type, instance,serviceKey: name);

            return this;
        }

        public IContainerRegistry RegisterSingleton(Type from, Type to)
        {
            this.Instance.Register(from, to, Reuse.Singleton);

            return this;
        }

        public IContainerRegistry RegisterSingleton(Type from, Type to, string name)
        {
            this.Instance.Register(from, to, Reuse.Singleton, serviceKey: name);
            return this;
        }

        /// <summary>
        /// The DryIoc resolver argument is ignored; with singleton reuse the factory's result is
        /// kept and reused after the first resolve.
        /// </summary>
        public IContainerRegistry RegisterSingleton(System.Type type, System.Func<object> factoryMethod)
        {
            this.Instance.RegisterDelegate(type, _ => factoryMethod(), Reuse.Singleton);
            return this;
        }

        /// <summary>
        /// Passes this extension as the IContainerProvider, so the factory resolves its own
        /// dependencies through the same container.
        /// </summary>
        public IContainerRegistry RegisterSingleton(System.Type type, System.Func<IContainerProvider, object> factoryMethod)
        {
            this.Instance.RegisterDelegate(type, _ => factoryMethod.Invoke(this), Reuse.Singleton);
            return this;
        }

        /// <summary>
        /// Registers the implementation type under each listed service type with singleton reuse
        /// and no service key.
        /// </summary>
        public IContainerRegistry RegisterManySingleton(System.Type type, params System.Type[] serviceTypes)
        {
            Instance.RegisterMany(serviceTypes, type, Reuse.Singleton, serviceKey: null);

            return this;
        }

        /// <summary>
        /// No reuse is passed, so the container's default reuse applies; the same holds for the
        /// other overloads without a reuse argument.
        /// </summary>
        public IContainerRegistry Register(Type from, Type to)
        {
            this.Instance.Register(from,to);
            return this;
        }

        public IContainerRegistry Register(Type from, Type to, string name)
        {
            this.Instance.Register(from, to, serviceKey: name);
            return this;
        }

        public IContainerRegistry Register(Type type, Func<object> factoryMethod)
        {
            this.Instance.RegisterDelegate(type, _ => factoryMethod());
            return this;
        }

        public IContainerRegistry Register(Type type, Func<IContainerProvider, object> factoryMethod)
        {
            this.Instance.RegisterDelegate(type, _ => factoryMethod(this));
            return this;
        }

        public IContainerRegistry RegisterMany(System.Type type, params System.Type[] serviceTypes)
        {
            this.Instance.RegisterMany(serviceTypes, type);

            return this;
        }

        public IContainerRegistry RegisterScoped(Type from, Type to)
        {
            this.Instance.Register(from, to, Reuse.Scoped);

            return this;
        }

        public IContainerRegistry RegisterScoped(System.Type type, System.Func<object> factoryMethod)
        {
            this.Instance.RegisterDelegate(type, _ => factoryMethod(), Reuse.Scoped);
            return this;
        }

        public IContainerRegistry RegisterScoped(System.Type type, System.Func<IContainerProvider, object> factoryMethod)
        {
            this.Instance.RegisterDelegate(type, _ => factoryMethod.Invoke(this), Reuse.Scoped);
            return this;
        }

        public object Resolve(Type type)
        {
            return this.Instance.Resolve(type);
        }

        public object Resolve(Type type, string name)
        {
            return this.Instance.Resolve(type,serviceKey:name);
        }

        /// <summary>
        /// Only the instances are passed on as extra arguments; the Type half of each tuple is
        /// dropped.
        /// </summary>
        public object Resolve(Type type, params (Type Type,
        object Instance)[] parameters)
        {
            return this.Instance.Resolve(type, parameters.Select(p => p.Instance).ToArray());
        }

        public object Resolve(Type type, string name, params (Type Type,
        object Instance)[] parameters)
        {
            // Uses the name as the service key and throws if nothing resolves. The null leaves the
            // required service type unset, and the instances are passed as extra arguments.
            return this.Instance.Resolve(type, name, IfUnresolved.Throw, null, parameters.Select(p => p.Instance).ToArray());
        }

        public bool IsRegistered(Type type)
        {
            return this.Instance.IsRegistered(type);
        }

        public bool IsRegistered(Type type, string name)
        {
            return this.Instance.IsRegistered(type, serviceKey: name);
        }

    }
}
