namespace GARSALIA.Graphics;

using GARSALIA.Core;
using System.Linq;

// These features are the exact opposite of the default view manip of the viewport control.  In other words,
// the default view manip uses the middle mouse button for pan, Shift+MMB for orbit, etc.  The feature names
// here refer to the controls of the viewport... In other words, Pan is RMB, Orbit is LMB, Zoom is MMB, Roll is Shift+RMB.

public class SelectionModeFeatures
{
    public bool Enabled { get; set; }       // indicates whether this selection mode should be used.  This way several instances if this structrure exist and get turned on or off.
    public UnitsProfile Units { get; set; } // gui is normally displayed in specific units... this helps to display cursor locations and other info in those units
    public bool PointSelection { get; set; }    // If false, no colliosion detection at the selection point should be made... in other words, don't compute whether anythig in the scene was under the mouse cursor.  
                                                // This removes the ability to compute exact x,y,z points when clicking on CAD modesl, clouds, etc.  Returns whether the user is clicking the mouse button over a background
                                                // only and there is no need to determine what object was hit.
    public bool CloudSelectionReturnIndividualPoints { get; set; }  // If true, when the mosue left button is released over a point cloud, return the indices of the points  that was under the selection box
    public bool GeomExtract { get; set; }       // Whether to call a user callback with extracted info from the selected graphics entities.  Only needed to do this for CAD models to extract faces, edges, etc.  No need for point clouds (just select the points directly), no need for meshes, etc.
    public bool GeomExtractSlotSearch { get; set; } // Whether we should try to expand the results to compuytr the largest circular/slot feature for a multi-select on a model face.
    public bool OnFaceSelectionExtractClosestEdgePoint { get; set; }    // In a single selection situation (i.e., GeomExtract==false) on a CAD model, this allows the closest edge points to be dynamically computed.
    public bool SelectedPointAndNormalOnCADModelUseExactGeometry { get; set; }   
    public bool OnlySelectDraggableEntities { get; set; }   // If true, ignore entities where Draggable==false
    public bool MeshGetClosestVertex { get; set; } // For mesh selections, should we call down to the hardware to find the clsoest vertex index to where the user clicked? (e.g., true on mouserelease, false on mouseover by default)
    public bool IgnoreCADEdges { get; set; }  // if in scne select mode, allow edge points to be treated as surfaces such that we can always compute a valid selection point (good for, say, inspecting points inside a cylindrical feature)
    public bool GeomSelectOnlyVisible { get; set; } // Whether the scene selection box should ignore results for things hidden behind others.

    /// <summary>
    /// Units is always created here, so a default instance never carries null Units.
    /// </summary>
    public SelectionModeFeatures()
    {
        Units = new UnitsProfile();
    }

    /// <summary>
    /// Copy constructor; Units is copied into a new UnitsProfile so the two instances do not share
    /// it, and stays null when the source's was null.
    /// </summary>
    public SelectionModeFeatures(SelectionModeFeatures rhs)
    {
        this.Enabled = rhs.Enabled;
        if (rhs.Units != null) this.Units = new UnitsProfile(rhs.Units);
        this.PointSelection = rhs.PointSelection;
        this.CloudSelectionReturnIndividualPoints = rhs.CloudSelectionReturnIndividualPoints;
        this.GeomExtract = rhs.GeomExtract;
        this.GeomExtractSlotSearch = rhs.GeomExtractSlotSearch;
        this.OnFaceSelectionExtractClosestEdgePoint = rhs.OnFaceSelectionExtractClosestEdgePoint;
        this.SelectedPointAndNormalOnCADModelUseExactGeometry = rhs.SelectedPointAndNormalOnCADModelUseExactGeometry;
        this.OnlySelectDraggableEntities = rhs.OnlySelectDraggableEntities;
        this.MeshGetClosestVertex = rhs.MeshGetClosestVertex;
        this.IgnoreCADEdges = rhs.IgnoreCADEdges;
        this.GeomSelectOnlyVisible = rhs.GeomSelectOnlyVisible;
    }

    /// <summary>
    /// Turns on only the flags every mode needs; all other flags keep their current values.
    /// </summary>
    public void EnableAlwaysOnSettings()
    {
        this.Enabled = true;    // turn it on
        this.PointSelection = true;     // needed to return problem data about mouse locations in the scene
        this.CloudSelectionReturnIndividualPoints = true;
        this.MeshGetClosestVertex = true;
    }

    /// <summary>
    /// Compact log form with each flag as 1 or 0, e.g. EN=1, PT=1, CP=0, ...
    /// </summary>
    public override string ToString()
    {
        string s = "";
        s = $"EN={((Enabled==true)?1:0).ToString()}, " +
        $"PT={((PointSelection==true)?1:0).ToString()}, " +
        $"CP={((CloudSelectionReturnIndividualPoints == true) ? 1 : 0).ToString()}, " +
        $"GE={((GeomExtract == true) ? 1 : 0).ToString()}, " +
        $"SL={((GeomExtractSlotSearch == true) ? 1 : 0).ToString()}, " +
        $"EP={((OnFaceSelectionExtractClosestEdgePoint == true) ? 1 : 0).ToString()}, " +
        $"EX={((SelectedPointAndNormalOnCADModelUseExactGeometry == true) ? 1 : 0).ToString()}, " +
        $"OD={((OnlySelectDraggableEntities == true) ? 1 : 0).ToString()}, " +
        $"MV={((MeshGetClosestVertex == true) ? 1 : 0).ToString()}, " +
        $"IE={((IgnoreCADEdges == true) ? 1 : 0).ToString()}, " + 
        $"OV={((GeomSelectOnlyVisible == true) ? 1 : 0).ToString()}"; 
        return s;
    }
}
