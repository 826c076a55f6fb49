// Stand-in for DryIoc.Container of DryIoc.
using System.Collections.Concurrent;
using DryIoc.ImTools;

namespace DryIoc
{
    /// <summary>
    /// The container. A service with several default registrations resolves to the last one
    /// (the rule Prism sets on DryIoc); a key must be unique per service.
    /// </summary>
    public class Container : IContainer
    {
        private readonly Ref<Dictionary<Type, ServiceRegistrationInfo[]>> _registry = new(new Dictionary<Type, ServiceRegistrationInfo[]>());
        private readonly ConcurrentDictionary<(Type, object), Factory> _cache = new();

        [ThreadStatic]
        private static HashSet<Factory> _resolving;

        public void Register(Factory factory, Type serviceType, object serviceKey, IfAlreadyRegistered? ifAlreadyRegistered)
        {
            if (factory.ImplementationType != null && !serviceType.IsAssignableFrom(factory.ImplementationType))
            {
                throw new ContainerException($"{factory.ImplementationType} does not implement {serviceType}.");
            }
            var ifAlready = ifAlreadyRegistered ?? IfAlreadyRegistered.AppendNotKeyed;
            _registry.Swap(registry =>
            {
                var existing = registry.GetValueOrDefault(serviceType) ?? Array.Empty<ServiceRegistrationInfo>();
                var same = existing.Where(r => Equals(r.OptionalServiceKey, serviceKey)).ToArray();
                if (same.Length > 0)
                {
                    if (ifAlready == IfAlreadyRegistered.Keep || ifAlready == IfAlreadyRegistered.AppendNewImplementation
                        && same.Any(r => r.ImplementationType != null && r.ImplementationType == factory.ImplementationType))
                    {
                        return registry;
                    }
                    if (ifAlready == IfAlreadyRegistered.Replace)
                    {
                        existing = existing.Except(same).ToArray();
                    }
                    else if (ifAlready == IfAlreadyRegistered.Throw || serviceKey != null)
                    {
                        throw new ContainerException($"{serviceType} is already registered{(serviceKey == null ? "" : $" with key {serviceKey}")}.");
                    }
                }
                return new Dictionary<Type, ServiceRegistrationInfo[]>(registry)
                {
                    [serviceType] = existing.Append(new ServiceRegistrationInfo(factory, serviceType, serviceKey)).ToArray()
                };
            });
            ClearCache(serviceType, serviceKey);
        }

        public bool IsRegistered(Type serviceType, object serviceKey)
        {
            return _registry.Value.TryGetValue(serviceType, out var registrations)
                && registrations.Any(r => Equals(r.OptionalServiceKey, serviceKey));
        }

        public void Unregister(Type serviceType, object serviceKey)
        {
            _registry.Swap(registry =>
            {
                if (!registry.TryGetValue(serviceType, out var registrations))
                {
                    return registry;
                }
                var left = registrations.Where(r => !Equals(r.OptionalServiceKey, serviceKey)).ToArray();
                var changed = new Dictionary<Type, ServiceRegistrationInfo[]>(registry);
                if (left.Length == 0)
                {
                    changed.Remove(serviceType);
                }
                else
                {
                    changed[serviceType] = left;
                }
                return changed;
            });
            ClearCache(serviceType, serviceKey);
        }

        public IEnumerable<ServiceRegistrationInfo> GetServiceRegistrations()
        {
            return _registry.Value.Values.SelectMany(r => r);
        }

        public void ClearCache(Type serviceType, object serviceKey)
        {
            _cache.TryRemove((serviceType, serviceKey), out _);
        }

        public object Resolve(Type serviceType, object serviceKey, IfUnresolved ifUnresolved, Type requiredServiceType, object[] args)
        {
            var type = requiredServiceType ?? serviceType;
            if (!_cache.TryGetValue((type, serviceKey), out var factory))
            {
                // With DryIoc's default rules, several default registrations make a single-service
                // resolve throw a ContainerException. This stub never throws there and always
                // takes the last registration whose key matches.
                factory = _registry.Value.GetValueOrDefault(type)?.LastOrDefault(r => Equals(r.OptionalServiceKey, serviceKey)).Factory;
                if (factory != null)
                {
                    _cache[(type, serviceKey)] = factory;
                }
            }
            if (factory == null)
            {
                return ifUnresolved == IfUnresolved.Throw
                    ? throw new ContainerException($"Unable to resolve {type}{(serviceKey == null ? "" : $" with key {serviceKey}")}: it is not registered.")
                    : null;
            }
            _resolving ??= new HashSet<Factory>();
            if (!_resolving.Add(factory))
            {
                throw new ContainerException($"Recursive dependency while resolving {type}.");
            }
            try
            {
                return factory.GetOrCreate(this, args);
            }
            finally
            {
                _resolving.Remove(factory);
            }
        }
    }
}
