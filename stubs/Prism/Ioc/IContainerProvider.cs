// Stand-in for Prism.Ioc.IContainerProvider of Prism.
namespace Prism.Ioc
{
    /// <summary>
    /// Resolves services from the container behind Prism.
    /// </summary>
    public interface IContainerProvider
    {
        object Resolve(Type type);

        object Resolve(Type type, params (Type Type, object Instance)[] parameters);

        object Resolve(Type type, string name);

        object Resolve(Type type, string name, params (Type Type, object Instance)[] parameters);

        IScopedProvider CurrentScope { get; }

        IScopedProvider CreateScope();
    }
}
