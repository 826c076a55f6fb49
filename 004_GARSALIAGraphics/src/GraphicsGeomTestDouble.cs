/*
 * Marks an entity double as geometry; it adds no members.
 */
namespace GARSALIA.Graphics;

internal class GraphicsGeomTestDouble : GraphicsEntityTestDouble, IGraphicsGeom { }
