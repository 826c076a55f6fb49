// Stand-in for Prism.Modularity.IModuleCatalog of Prism.
namespace Prism.Modularity
{
    /// <summary>
    /// The modules the application knows.
    /// </summary>
    public interface IModuleCatalog
    {
        IEnumerable<ModuleInfo> Modules { get; }

        IModuleCatalog AddModule(ModuleInfo moduleInfo);
    }
}
