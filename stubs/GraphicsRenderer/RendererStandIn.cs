// Stand-in for the rendering back end (a GPU renderer that is not here): the controller has no GPU to set up, and
// the factory hands out 004's provider double, which keeps what it is given and draws nothing.
using System.Composition;

namespace GARSALIA.Graphics
{
    [Export(typeof(IGraphicsProviderController))]
    [Shared]
    public class RendererStandInController : IGraphicsProviderController
    {
        public void DoGPUSetup(string appName) { }
        public void OnAppStartup() { }
        public void OnAppShutdown(bool unitTestForceCleanup) { }
    }

    [Export(typeof(IGraphicsProviderFactory))]
    [Shared]
    public class RendererStandInFactory : GraphicsProviderFactoryTestDouble
    {
    }
}
