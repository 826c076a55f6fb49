// Stand-in for Prism.Ioc.IScopedProvider of Prism.
namespace Prism.Ioc
{
    /// <summary>
    /// A provider for one scope of scoped services.
    /// </summary>
    public interface IScopedProvider : IContainerProvider, IDisposable
    {
    }
}
