/*
 * Surface geometry double holding cone length, angle, theta range and wall thickness as
 * unvalidated values.
 */
namespace GARSALIA.Graphics;

internal class GraphicsConeTestDouble : GraphicsSurfaceGeometryTestDouble, IGraphicsCone
{
    public double Length { get; set; }
    public double Angle { get; set; }
    public double ThetaStart { get; set; }
    public double ThetaSpan { get; set; }
    public double WallThickness { get; set; }
}
