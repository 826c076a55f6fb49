/*
 * Surface geometry double storing length, K, theta range and wall thickness as plain values.
 */
namespace GARSALIA.Graphics;

internal class GraphicsParaboloidTestDouble : GraphicsSurfaceGeometryTestDouble, IGraphicsParaboloid
{
    public double Length { get; set; }
    public double K { get; set; }
    public double ThetaStart { get; set; }
    public double ThetaSpan { get; set; }
    public double WallThickness { get; set; }
}
