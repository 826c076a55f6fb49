/*
 * Holds fixed projection options and a units profile, and saves and loads them through
 * BlurSerializer. The private constructor reads fields in the order Serialize writes them, and
 * branches on the saved schema so older data still loads.
 */
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology.Projection;

[Blur("ProjectionSettings", 1)]
public struct ProjectionSettings : IBlurSerializable
{
    public ProjectionSettings():this(0.0,0.0,false, 0.0,0)
    {
    }
    public ProjectionSettings(double surfaceOffset = 0.0, double outlierRejectionTolerance = 0.0, bool ignoreEdgeProjections = false, double edgeFilterThreshold = 0.0, int maxPointCount = 0)
    {
        IgnoreEdgeProjections = ignoreEdgeProjections;
        OutlierRejectionTolerance = outlierRejectionTolerance;
        SurfaceOffset = surfaceOffset;
        EdgeFilterThreshold = edgeFilterThreshold;
        MaxPointCount = maxPointCount;
        UnitsProfile = new UnitsProfile();
    }
    private ProjectionSettings(BlurSerializer s)
    {
        int savedSchema = s.GetSavedSchema(typeof(ProjectionSettings));
        IgnoreEdgeProjections = s.ReadBool();
        if (savedSchema < 1)
        {
            // Older data stores a flag before the tolerance; the double is still read to keep the
            // stream aligned, then zeroed if the flag is false.
            var isOffsetSet = s.ReadBool();
            OutlierRejectionTolerance = s.ReadDouble();
            if (!isOffsetSet)
                OutlierRejectionTolerance = 0;
        }
        else
        {
            OutlierRejectionTolerance = s.ReadDouble();
        }
        SurfaceOffset = s.ReadDouble();
        if (savedSchema < 1)
        {
            // Older data has no threshold or point cap, so both take 0, as in the parameterless
            // constructor.
            EdgeFilterThreshold = 0;
            MaxPointCount = 0;
        }
        else
        {
            EdgeFilterThreshold = s.ReadDouble();
            MaxPointCount = s.ReadInt();
        }
        UnitsProfile = (UnitsProfile)s.ReadObject();
    }
    public void Serialize(BlurSerializer s)
    {
        // This write order must match the schema 1 read order in the private constructor.
        s.Write(IgnoreEdgeProjections);
        s.Write(OutlierRejectionTolerance);  
        s.Write(SurfaceOffset);
        s.Write(EdgeFilterThreshold);
        s.Write(MaxPointCount);
        s.Write(UnitsProfile);
    }
    public bool IgnoreEdgeProjections { get; }
    public double OutlierRejectionTolerance { get; }
    public double SurfaceOffset { get; }
    public double EdgeFilterThreshold { get; }
    public int MaxPointCount { get; }
    /// <summary>
    /// The only settable property; the others are fixed at construction.
    /// </summary>
    public UnitsProfile UnitsProfile { get; set; }
}
