// Stand-in for Prism.Modularity.ModuleCatalog of Prism.
namespace Prism.Modularity
{
    /// <summary>
    /// A catalog filled in code; module names are unique.
    /// </summary>
    public class ModuleCatalog : IModuleCatalog
    {
        private readonly List<ModuleInfo> _modules = new();

        public IEnumerable<ModuleInfo> Modules => _modules;

        public IModuleCatalog AddModule(ModuleInfo moduleInfo)
        {
            if (_modules.Any(m => m.ModuleName == moduleInfo.ModuleName))
            {
                throw new InvalidOperationException($"A module named {moduleInfo.ModuleName} is already in the catalog.");
            }
            _modules.Add(moduleInfo);
            return this;
        }
    }
}
