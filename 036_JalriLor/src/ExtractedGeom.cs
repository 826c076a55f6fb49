using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.Geometry;

/// <summary>
/// One geometry found for a GD&amp;T feature: the fitted geometry, the face paths that gave it, and
/// their merged face mesh.
/// </summary>
public class ExtractedGeom
{
    public GeometryBase Geom;
    public List<string> FeatureIDs = new List<string>();
    public NMesh FaceMesh;
}
