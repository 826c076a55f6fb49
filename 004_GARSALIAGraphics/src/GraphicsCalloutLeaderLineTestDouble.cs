/*
 * Wire geometry double whose only addition is a stored window attach point.
 */
namespace GARSALIA.Graphics;

internal class GraphicsCalloutLeaderLineTestDouble : GraphicsWireGeometryTestDouble, IGraphicsCalloutLeaderLine
{
    public WindowPos WindowAttachPoint { get; set; }
}
