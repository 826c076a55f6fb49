/*
 * Surface geometry double holding points, radii and colours in separate lists that start null and
 * are never checked for matching lengths.
 */
using System.Collections.Generic;
using System.Drawing;
using GARSALIA.Core;

namespace GARSALIA.Graphics;

internal class GraphicsPolyCylinderTestDouble : GraphicsSurfaceGeometryTestDouble, IGraphicsPolyCylinder
{
    public List<NVector3> Points { get; set; }
    public List<double> Radii { get; set; }
    public IList<Color> Colors { get; set; }
    public bool EnableLighting { get; set; }
}
