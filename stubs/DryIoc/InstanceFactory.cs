// Stand-in for the instance factory of DryIoc (RegisterInstance).
namespace DryIoc
{
    /// <summary>
    /// Hands out an instance given at registration; a weakly held one is null once collected.
    /// </summary>
    public sealed class InstanceFactory : Factory
    {
        public InstanceFactory(object instance, Setup setup = null) : base(Reuse.Singleton, setup)
        {
            Keep(instance);
            ImplementationType = instance?.GetType();
        }

        public override Type ImplementationType { get; }

        protected override object Create(Container container, object[] args)
        {
            TryGetKept(out var instance);
            return instance;
        }

        internal override object GetOrCreate(Container container, object[] args) => Create(container, args);
    }
}
