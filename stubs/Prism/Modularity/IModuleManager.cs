// Stand-in for Prism.Modularity.IModuleManager of Prism.
namespace Prism.Modularity
{
    /// <summary>
    /// Starts the modules of the catalog.
    /// </summary>
    public interface IModuleManager
    {
        void Run();
    }
}
