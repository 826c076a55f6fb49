using GARSALIA.Core;
using System;

namespace GARSALIA.Data.Metrology.Projection;

/// <summary>
/// Legacy layout of a projected point, kept only so older projection results can be converted.
/// </summary>
[Obsolete]
public struct ProjectionData_FromProjectionTaskSchema2
{
    /// <summary>
    /// Utility uint to represent info stored in the projection data.
    /// Contains information such as whether the projection is a radial offset and the sign of the normal of the projected point
    /// </summary>
    public uint Info;
    /// <summary>
    /// Index of the point in the temporary point-cloud of interest.
    /// </summary>
    public int ProjectionSourceIndex { get; set; }

    public int IndexInCloud { get; set; }
    public NVector3 PointToProject { get; set; }
    public byte PlanarOffsetIndex { get; set; }
    public byte RadialOffsetIndex { get; set; }
    public NVector3 ProjectedPoint { get; set; }
    public NVector3 Normal { get; set; }
    public double SignedDistance { get; set; }

    /// <summary>
    /// Conversion is delegated to ProjectionData so the mapping lives beside the current type.
    /// </summary>
    public ProjectionData GetProjectionData()
    {
        return ProjectionData.GetFromProjectionTaskSchema2(this);
    }
}
