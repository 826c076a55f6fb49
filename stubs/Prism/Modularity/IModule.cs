// Stand-in for Prism.Modularity.IModule of Prism.
using Prism.Ioc;

namespace Prism.Modularity
{
    /// <summary>
    /// A module: registers its types, then starts once everything is registered.
    /// </summary>
    public interface IModule
    {
        void RegisterTypes(IContainerRegistry containerRegistry);

        void OnInitialized(IContainerProvider containerProvider);
    }
}
