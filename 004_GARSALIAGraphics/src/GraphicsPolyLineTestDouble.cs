/*
 * Wire geometry double with a Points list that starts out null.
 */
using System.Collections.Generic;
using GARSALIA.Core;

namespace GARSALIA.Graphics;

internal class GraphicsPolyLineTestDouble : GraphicsWireGeometryTestDouble, IGraphicsPolyLine
{
    public List<NVector3> Points { get; set; }
}
