/*
 * Surface geometry double keeping major and minor radius as independent values.
 */
namespace GARSALIA.Graphics;

internal class GraphicsTorusTestDouble : GraphicsSurfaceGeometryTestDouble, IGraphicsTorus
{
    public double MajorRadius { get; set; }
    public double MinorRadius { get; set; }
}
