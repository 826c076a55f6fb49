/*
 * Wire geometry double that stores a radius value without checking it.
 */
namespace GARSALIA.Graphics;

internal class GraphicsCircleTestDouble : GraphicsWireGeometryTestDouble, IGraphicsCircle
{
    public double Radius { get; set; }
}
