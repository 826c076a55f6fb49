// Stand-in for DryIoc.DelegateFactory of DryIoc.
namespace DryIoc
{
    /// <summary>
    /// Makes its service by calling a delegate with the resolver.
    /// </summary>
    public sealed class DelegateFactory : Factory
    {
        private readonly Func<IResolverContext, object> _factoryDelegate;

        public DelegateFactory(Func<IResolverContext, object> factoryDelegate, Reuse reuse = null, Setup setup = null) : base(reuse, setup)
        {
            _factoryDelegate = factoryDelegate ?? throw new ArgumentNullException(nameof(factoryDelegate));
        }

        protected override object Create(Container container, object[] args) => _factoryDelegate(container);
    }
}
