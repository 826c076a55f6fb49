/*
 * Holds the mutable state for walks over a PRC model tree: each class extends PRCWalkContextM with
 * the counters, options and result collections that one kind of walk reads and fills.
 */
using GARSALIA.CAD;
using GARSALIA.GDT;
using GARSALIA.Geometry;
using GARSALIA.Logging;
using System.Collections.Generic;

internal class DetectAndFilterOutBadData_PRCWalkContextM : PRCWalkContextM
{
    public int TotalNumBreps = 0;
    public int NumBrepsWithBadData = 0;
    /// <summary>
    /// Unlike the running totals around it, this single flag can describe only one brep at a time.
    /// </summary>
    public bool CurrentBrepHasInvalidData = false;
    public int TotalNumFaces = 0;
    public int TotalNumFacesInBadBreps = 0;
}

internal class DumpModelTree_PRCWalkContextM : PRCWalkContextM
{
    public bool IgnoreDuplicateTopologyPaths = false;
    public List<string> dumpResults = new List<string>();
}

internal class EditFaces_PRCWalkContextM : PRCWalkContextM
{
    public FaceEditOperation EditOp = default;
    public List<string> FacesToEdit = new List<string>();
}

internal class EnumerateModelPaths_PRCWalkContextM : PRCWalkContextM
{
    public bool IgnoreDuplicateTopologyPaths = false;
    public HashSet<PRCEntityType>? desiredTypes = null;
    public List<string>? faceFilter = null;
    public bool faceFilterIncludeRelatedFaces = false;
    /// <summary>
    /// Keeps path order alongside the keyed lookups below, since Dictionary enumeration order is
    /// not guaranteed.
    /// </summary>
    public List<string> returnedPathsInOrder = new List<string>();
    public Dictionary<string, PRCEntityType> returnedPaths = new Dictionary<string, PRCEntityType>();
    public Dictionary<string, EnumerateModelPaths_BrepInfo> returnedPathBrepInfo = new Dictionary<string, EnumerateModelPaths_BrepInfo>();
    /// <summary>
    /// These three fields each hold one value, so they track a single brep at a time, starting from
    /// zero.
    /// </summary>
    public int lastBrepID = 0;
    public double lastBrepTolerance = 0.0;
    public double lastBrepScaleFactor = 0.0;
}
