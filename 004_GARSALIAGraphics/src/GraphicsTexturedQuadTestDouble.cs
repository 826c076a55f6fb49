/*
 * Geometry double storing world size and a texture path that is never opened.
 */
namespace GARSALIA.Graphics;

internal class GraphicsTexturedQuadTestDouble : GraphicsGeomTestDouble, IGraphicsTexturedQuad
{
    public double SizeInWorld { get; set; }
    public string TexturePath { get; set; }
}
