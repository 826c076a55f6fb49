// Stand-in for Prism.Container.DryIoc's PrismIocExtensions of Prism.
using DryIoc;
using Prism.Ioc;

namespace Prism.Container.DryIoc
{
    /// <summary>
    /// Gets the DryIoc container behind a Prism provider.
    /// </summary>
    public static class PrismIocExtensions
    {
        public static IContainer GetContainer(this IContainerProvider provider) => ((IContainerExtension<IContainer>)provider).Instance;
    }
}
