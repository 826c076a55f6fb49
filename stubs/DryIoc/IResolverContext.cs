// Stand-in for DryIoc.IResolverContext of DryIoc.
namespace DryIoc
{
    /// <summary>
    /// Resolves services; the Resolve extension methods of Resolver build on it.
    /// </summary>
    public interface IResolverContext
    {
        /// <summary>
        /// Resolves the service under the key (null: the default one), using <paramref name="args"/> first
        /// for constructor parameters of their types.
        /// </summary>
        object Resolve(Type serviceType, object serviceKey, IfUnresolved ifUnresolved, Type requiredServiceType, object[] args);
    }
}
