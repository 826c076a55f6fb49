/*
 * Marker layer for surface geometry doubles; it adds no members of its own.
 */
namespace GARSALIA.Graphics;

internal class GraphicsSurfaceGeometryTestDouble : GraphicsGeomTestDouble, IGraphicsSurfaceGeometry { }
