/*
 * Implements IGraphicsCADModel by storing every setting in auto-properties.
 * SetSelectedAndHighlightedEntities has an empty body, so the path sets passed to it are neither
 * kept nor applied.
 */
using System.Collections.Generic;
using System.Drawing;
using GARSALIA.CAD;

namespace GARSALIA.Graphics;

internal class GraphicsCADModelTestDouble : GraphicsEntityContainerTestDouble, IGraphicsCADModel
{
    public CADModel CADModel { get; set; }
    public bool SuppressEdges { get; set; }
    public void SetSelectedAndHighlightedEntities(HashSet<string> selectedEntityPaths, HashSet<string> highlightedEntityPaths) { }
    public bool OverrideColorRGB { get; set; }
    public bool UseBackFaceColor { get; set; }
    public Color BackFaceColor { get; set; }
    public IList<GARSALIA.Geometry.Plane> ClippingPlanes { get; set; }
    public bool ShowPMI { get; set; }
}
