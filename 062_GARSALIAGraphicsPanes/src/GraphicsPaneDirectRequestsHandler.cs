/*
 * Answers direct graphics requests for a pane by handing world-to-window point conversion to the
 * graphics provider supplied at construction.
 */
using GARSALIA.Core;
using GARSALIA.Geometry;
using GARSALIA.Graphics;

namespace GARSALIA.GraphicsPanes;

class GraphicsPaneDirectRequestsHandler : IGraphicsDirectRequests
{
    readonly GraphicsPane _owningPane;
    readonly IGraphicsProvider GraphicsProvider;

    public GraphicsPaneDirectRequestsHandler(GraphicsPane owningPane, IGraphicsProvider gfxPro)
    {
        this._owningPane = owningPane;
        this.GraphicsProvider = gfxPro;
    }

    /// <summary>
    /// Passes the point straight through, so the window position returned is exactly what the
    /// provider computes.
    /// </summary>
    public WindowPos ConvertWorldToWindow(NVector3 worldPt)
    {
        return this.GraphicsProvider.ConvertWorldToWindow(worldPt);
    }
}
