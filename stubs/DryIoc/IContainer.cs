// Stand-in for DryIoc.IContainer of DryIoc.
namespace DryIoc
{
    /// <summary>
    /// A registrator and resolver in one.
    /// </summary>
    public interface IContainer : IRegistrator, IResolverContext
    {
        /// <summary>Forgets which factory was found for the service, so the next resolve looks it up again.</summary>
        void ClearCache(Type serviceType, object serviceKey);
    }
}
