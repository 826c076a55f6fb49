// Stand-in for Prism.Ioc.ContainerLocator of Prism.
namespace Prism.Ioc
{
    /// <summary>
    /// Holds the application's container extension for the parts of Prism made outside the container.
    /// </summary>
    public static class ContainerLocator
    {
        public static IContainerExtension Current { get; private set; }

        public static IContainerProvider Container => Current;

        public static void SetContainerExtension(IContainerExtension containerExtension)
        {
            Current = containerExtension;
        }
    }
}
