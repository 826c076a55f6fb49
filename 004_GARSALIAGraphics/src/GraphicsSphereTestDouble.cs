/*
 * Surface geometry double that stores a radius without validation.
 */
namespace GARSALIA.Graphics;

internal class GraphicsSphereTestDouble : GraphicsSurfaceGeometryTestDouble, IGraphicsSphere
{
    public double Radius { get; set; }
}
