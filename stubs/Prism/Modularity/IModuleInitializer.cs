// Stand-in for Prism.Modularity.IModuleInitializer of Prism.
namespace Prism.Modularity
{
    /// <summary>
    /// Makes and starts one module.
    /// </summary>
    public interface IModuleInitializer
    {
        void Initialize(ModuleInfo moduleInfo);
    }
}
