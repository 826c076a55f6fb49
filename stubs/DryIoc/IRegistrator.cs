// Stand-in for DryIoc.IRegistrator of DryIoc.
namespace DryIoc
{
    /// <summary>
    /// Takes, checks and drops registrations; the Register* extension methods of Registrator build on it.
    /// </summary>
    public interface IRegistrator
    {
        void Register(Factory factory, Type serviceType, object serviceKey, IfAlreadyRegistered? ifAlreadyRegistered);

        /// <summary>True if the service has a registration under the key (null: the default one).</summary>
        bool IsRegistered(Type serviceType, object serviceKey);

        void Unregister(Type serviceType, object serviceKey);

        IEnumerable<ServiceRegistrationInfo> GetServiceRegistrations();
    }
}
