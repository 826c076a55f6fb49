// Stand-in for DryIoc.ServiceRegistrationInfo of DryIoc.
namespace DryIoc
{
    /// <summary>
    /// One registration: the service type, its optional key and the factory behind it.
    /// </summary>
    public readonly struct ServiceRegistrationInfo
    {
        public ServiceRegistrationInfo(Factory factory, Type serviceType, object optionalServiceKey)
        {
            Factory = factory;
            ServiceType = serviceType;
            OptionalServiceKey = optionalServiceKey;
        }

        public Factory Factory { get; }

        public Type ServiceType { get; }

        public object OptionalServiceKey { get; }

        public Type ImplementationType => Factory?.ImplementationType;

        public override string ToString() => $"{ServiceType} {OptionalServiceKey} -> {ImplementationType}";
    }
}
