/*
 * Base for the wire doubles, adding a dashed flag and pixel line thickness.
 */
namespace GARSALIA.Graphics;

internal class GraphicsWireGeometryTestDouble : GraphicsGeomTestDouble, IGraphicsWireGeometry
{
    public bool Dashed { get; set; }
    public double LineThicknessPixels { get; set; }
}
