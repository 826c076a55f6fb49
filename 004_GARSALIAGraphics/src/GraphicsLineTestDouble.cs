/*
 * Wire geometry double storing length and arrow flags. It also keeps its own thickness beside the
 * inherited LineThicknessPixels.
 */
namespace GARSALIA.Graphics;

internal class GraphicsLineTestDouble : GraphicsWireGeometryTestDouble, IGraphicsLine
{
    public double Length { get; set; }
    public bool DrawArrowAtStart { get; set; }
    public bool DrawArrowAtEnd { get; set; }
    public double LineThicknessInPixels { get; set; }
}
