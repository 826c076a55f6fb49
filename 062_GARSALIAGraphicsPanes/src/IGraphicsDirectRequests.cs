using GARSALIA.Core;
using GARSALIA.Graphics;

namespace GARSALIA.GraphicsPanes
{
    /// <summary>
    /// Methods that directly process translator requests without syncing or queueing
    /// </summary>
    public interface IGraphicsDirectRequests
    {
        /// <summary>
        /// Runs at once, without waiting for the pane's request queue.
        /// </summary>
        WindowPos ConvertWorldToWindow(NVector3 worldPt);
    }
}
