using CommonServiceLocator;
using DryIoc;

namespace UI.Injection.Services
{
    /// <summary>
    /// The common service locator over a DryIoc container: a key picks a keyed registration, and
    /// "all instances" are every registration of the type, keyed or not.
    /// </summary>
    public class DryServiceLocator : ServiceLocatorImplBase
    {
        private readonly IContainer _container;

        public DryServiceLocator(IContainer container)
        {
            _container = container;
        }

        protected override object DoGetInstance(Type serviceType, string key)
        {
            return _container.Resolve(serviceType, key, IfUnresolved.Throw);
        }

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
        {
            return _container.GetServiceRegistrations()
                .Where(r => r.ServiceType == serviceType)
                .Select(r => _container.Resolve(serviceType, r.OptionalServiceKey, IfUnresolved.Throw))
                .ToList();
        }
    }
}
