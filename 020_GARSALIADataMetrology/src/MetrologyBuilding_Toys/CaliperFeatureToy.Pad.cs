using GARSALIA.Core;

namespace GARSALIA.Data.Metrology.MetrologyBuilding_Toys;

public partial class CaliperFeatureToy
{
    /// <summary>
    /// Points across the pad inside a cross-section cut: along the line square to the pad normal and to the cut
    /// plane's direction, from -radius to +radius at the projection spacing.
    /// </summary>
    private List<NVector3> GetPointsAroundPad2D(NVector3 padCenter, NVector3 padNormal, double padRadius, NVector3 cutPlaneDirection)
    {
        var result = new List<NVector3>();
        NVector3 across = padNormal.Cross(cutPlaneDirection);
        if (across.Length() < 1e-12)
            return new List<NVector3> { padCenter };
        across = across.Normalize();
        for (double t = -padRadius; t <= padRadius + 1e-12; t += projectionPointSpacing)
            result.Add(padCenter + across * t);
        return result;
    }
}
