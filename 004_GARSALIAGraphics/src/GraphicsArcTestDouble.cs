/*
 * Implements IGraphicsArc with auto-properties that store radius, angles and the arrow flag.
 */
namespace GARSALIA.Graphics;

internal class GraphicsArcTestDouble : GraphicsWireGeometryTestDouble, IGraphicsArc
{
    public double Radius { get; set; }
    public double AngleStart { get; set; }
    public double AngleEnd { get; set; }
    public bool DrawArrows { get; set; }
}
