// Stand-in for Prism.Modularity.ModuleManager of Prism.
namespace Prism.Modularity
{
    /// <summary>
    /// Initializes every catalog module not yet initialized, in catalog order.
    /// </summary>
    public class ModuleManager : IModuleManager
    {
        private readonly IModuleInitializer _moduleInitializer;
        private readonly IModuleCatalog _moduleCatalog;

        public ModuleManager(IModuleInitializer moduleInitializer, IModuleCatalog moduleCatalog)
        {
            _moduleInitializer = moduleInitializer;
            _moduleCatalog = moduleCatalog;
        }

        public void Run()
        {
            foreach (var module in _moduleCatalog.Modules.Where(m => !m.IsInitialized).ToList())
            {
                _moduleInitializer.Initialize(module);
            }
        }
    }
}
