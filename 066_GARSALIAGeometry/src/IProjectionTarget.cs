using GARSALIA.Core;

namespace GARSALIA.Geometry
{
    /// <summary>
    /// Something measured points can be projected onto.
    /// </summary>
    public interface IProjectionTarget
    {
        /// <summary>Projects one point; null when there is no projection.</summary>
        PointAndNormal ProjectPoint(NVector3 measuredPt, NVector3f measuredDirPartToInst);

        /// <summary>Projects many points; null when the projection fails.</summary>
        IList<PointAndNormal> ProjectPoints(List<NVector3> measuredPts, List<NVector3f> measuredDirsPartToInst = null, CancellationToken cancelToken = default);

        /// <summary>How the probe offset is compensated for this target.</summary>
        OffsetHandling OffsetCompensationMethod { get; }
    }
}
