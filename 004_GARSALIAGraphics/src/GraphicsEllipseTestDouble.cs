/*
 * Wire geometry double keeping major and minor axis as independent values.
 */
namespace GARSALIA.Graphics;

internal class GraphicsEllipseTestDouble : GraphicsWireGeometryTestDouble, IGraphicsEllipse
{
    public double MajorAxis { get; set; }
    public double MinorAxis { get; set; }
}
