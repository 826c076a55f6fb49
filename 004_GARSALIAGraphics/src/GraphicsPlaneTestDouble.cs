/*
 * Wire geometry double whose BoundingPoints starts as an empty list rather than null.
 */
using System.Collections.Generic;

using GARSALIA.Core;

namespace GARSALIA.Graphics;

internal class GraphicsPlaneTestDouble : GraphicsWireGeometryTestDouble, IGraphicsPlane
{
    public List<NVector3> BoundingPoints { get; set; } = new List<NVector3>();
    public double Size { get; set; }
}
