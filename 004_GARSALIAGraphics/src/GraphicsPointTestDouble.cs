/*
 * Entity double storing marker type, point size and size units as given.
 */
namespace GARSALIA.Graphics;

internal class GraphicsPointTestDouble : GraphicsEntityTestDouble, IGraphicsPoint
{
    public PointMarkerType PointMarkerType { get; set; }
    public double PointSize { get; set; }
    public PointSizeUnits PointSizeUnits { get; set; }
}
