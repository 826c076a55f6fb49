// Stand-in for Prism.Ioc.IContainerProviderExtensions of Prism.
namespace Prism.Ioc
{
    /// <summary>
    /// Generic resolve over <see cref="IContainerProvider"/>.
    /// </summary>
    public static class ContainerProviderExtensions
    {
        public static T Resolve<T>(this IContainerProvider provider) => (T)provider.Resolve(typeof(T));
    }
}
