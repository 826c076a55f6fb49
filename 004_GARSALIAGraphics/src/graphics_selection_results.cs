namespace GARSALIA.Graphics;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Geometry;
using GARSALIA.CAD;

/// <summary>
/// Base result passed to the container callbacks; Entity is the hit entity and SelectionPoint the
/// world point of the pick.
/// </summary>
public class SelectedEntityInfo
{
    public NVector3 SelectionPoint;
    public IGraphicsEntity Entity;
}

/// <summary>
/// Starts with an empty list so callers can add indices without a null check; an empty list means
/// no points were collected.
/// </summary>
public class SelectedCloudPointsInfo : SelectedEntityInfo
{
    public IList<int> PointIndices;
    public SelectedCloudPointsInfo()
    {
        PointIndices = new List<int>();
    }
}

/// <summary>
/// Result for a pick on a CAD model; SubEntity holds the rendered part that was hit and EdgePoint
/// the edge data when present.
/// </summary>
public class SelectedCADModelInfo : SelectedEntityInfo
{
    public NVector3 SelectedPointOnModel { get; set; }  // The specific point on the model that was clicked (not the selected drop point used for translations)
    public NVector3 SelectedNormalOnModel { get; set; }  // The face normal on the model at the specific point that was clicked (not the selected drop point used for translations)
    public IGraphicsCADModelEntity SubEntity { get; set; }
    public CADEdgePoint EdgePoint { get; set; }
}

/// <summary>
/// Result for a pick on a mesh; SelectedVertexIndex is unsigned to match the ulong point counts
/// used elsewhere.
/// </summary>
public class SelectedMeshInfo : SelectedEntityInfo
{
    public ulong SelectedVertexIndex { get; set; }
    public NVector3 SelectedVertex { get; set; }    
    public NVector3 SelectedFacetComputedNormal { get; set; }   // computed  from the 3 facet vertex locations
}
