// Stand-in for Prism.Modularity.ModuleInfo of Prism.
namespace Prism.Modularity
{
    /// <summary>
    /// A module of the catalog and whether it was initialized.
    /// </summary>
    public class ModuleInfo
    {
        public ModuleInfo(Type moduleType, string moduleName = null)
        {
            ModuleType = moduleType;
            ModuleName = moduleName ?? moduleType.Name;
        }

        public string ModuleName { get; }

        public Type ModuleType { get; }

        public bool IsInitialized { get; set; }
    }
}
