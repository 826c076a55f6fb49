using GARSALIA.Core;
using GARSALIA.Geometry;

namespace GARSALIA.Fitting.Geometry;

public class GeometryExtractionResult
{
    /// <summary>
    /// Check Successful before reading GeometryResult; the statistics may be null.
    /// </summary>
    public bool Successful { get; set; }
    public double? MaxError { get; set; }
    public double? Rms { get; set; }
    public GeometryBase GeometryResult { get; set; }

    /// <summary>
    /// In the event that a inlier culling derived from binning (mean) allows for plane adjustment and re-filter operations
    /// </summary>
    /// <remarks>
    /// Optional: only if the mesh filtered sufficiently into the tolerance range would one capture these outputs
    /// </remarks>
    public List<NVector3> RingBandPoints;
    /// <summary>
    /// Optional band outputs; may be null when the mesh did not filter enough into tolerance.
    /// </summary>
    public List<NVector3f> RingBandDirections;

    /// <summary>
    /// Output points and directions co-located with the final best-fit results
    /// </summary>
    public List<NVector3> BestFitPoints;
    public List<NVector3f> BestFitDirections;

    public GeometryExtractionResult() {}
}
