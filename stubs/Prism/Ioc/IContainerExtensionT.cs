// Stand-in for Prism.Ioc.IContainerExtension<TContainer> of Prism.
namespace Prism.Ioc
{
    /// <summary>
    /// A container extension that shows the container it wraps.
    /// </summary>
    public interface IContainerExtension<out TContainer> : IContainerExtension
    {
        TContainer Instance { get; }
    }
}
