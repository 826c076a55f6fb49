// Stand-in for Prism.Ioc.IContainerExtension of Prism.
namespace Prism.Ioc
{
    /// <summary>
    /// A container seen both as registry and as provider.
    /// </summary>
    public interface IContainerExtension : IContainerProvider, IContainerRegistry
    {
        void FinalizeExtension();
    }
}
