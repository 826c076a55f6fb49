/*
 * Adds a settable CADModelEntity reference to the base entity double.
 */
using GARSALIA.CAD;

namespace GARSALIA.Graphics;

internal class GraphicsCADModelEntityTestDouble : GraphicsEntityTestDouble, IGraphicsCADModelEntity
{
    public CADModelEntity EntityInModel { get; set; }
}
