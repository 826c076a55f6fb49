namespace GARSALIA.Graphics;

/// <summary>
/// Cylinder values are stored without checks; zero or negative sizes are accepted.
/// </summary>
internal class GraphicsCylinderTestDouble : GraphicsSurfaceGeometryTestDouble, IGraphicsCylinder
{
    public double Length { get; set; }
    public double Radius { get; set; }
}
