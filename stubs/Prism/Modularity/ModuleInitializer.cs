// Stand-in for Prism.Modularity.ModuleInitializer of Prism.
using Prism.Ioc;

namespace Prism.Modularity
{
    /// <summary>
    /// Registers the module type, resolves it, and lets it register its types and start.
    /// </summary>
    public class ModuleInitializer : IModuleInitializer
    {
        private readonly IContainerExtension _containerExtension;

        public ModuleInitializer(IContainerExtension containerExtension)
        {
            _containerExtension = containerExtension;
        }

        public void Initialize(ModuleInfo moduleInfo)
        {
            if (!_containerExtension.IsRegistered(moduleInfo.ModuleType))
            {
                _containerExtension.RegisterSingleton(moduleInfo.ModuleType, moduleInfo.ModuleType);
            }
            var module = (IModule)_containerExtension.Resolve(moduleInfo.ModuleType);
            module.RegisterTypes(_containerExtension);
            module.OnInitialized(_containerExtension);
            moduleInfo.IsInitialized = true;
        }
    }
}
