using GARSALIA.Core;

namespace GARSALIA.GraphicsPanes
{
    /// <summary>
    /// Class to control IGraphicsPaneMgr behavior
    /// </summary>
    public interface IGraphicsPaneMgrController
    {
        void OnAppStartup();
        /// <summary>
        /// The flag forces a full cleanup when run from unit tests.
        /// </summary>
        void OnAppShutdown(bool unitTestForceCleanup = false);
    }
}
