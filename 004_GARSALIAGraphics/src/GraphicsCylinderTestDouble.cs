/*
 * Surface geometry double storing length, radius, end points and end radii independently. Setting
 * one never updates another, so Length and the end points can disagree.
 */
namespace GARSALIA.Graphics;

internal class GraphicsCylinderTestDouble : GraphicsSurfaceGeometryTestDouble, IGraphicsCylinder
{
    public double Length { get; set; }
    public double Radius { get; set; }
    public GARSALIA.Core.NVector3 EndPointA { get; set; }
    public GARSALIA.Core.NVector3 EndPointB { get; set; }
    public double EndRadiusA { get; set; }
    public double EndRadiusB { get; set; }
    public int PickingPriority { get; set; }
}
