/*
 * Selects points whose projection onto a near plane lands inside a polygon lying in that plane.
 * PrecomputeValues, run by every constructor, inverts the plane's transform. When a valid centre
 * of projection is given, it also stores the centre's distance to the plane and the x and y of its
 * foot there. GetIndicesInVolume uses these values to shrink each projected point toward that foot
 * before an even-odd polygon test, and falls back to straight projection when the centre is
 * invalid.
 */
using GARSALIA.Core;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Framework;

/// <summary>
/// A cloud selection volume that corresponds to a non-convex polygon in a view.
/// </summary>
[Blur("NonConvexFrustumCloudSelectionVolume", 0)]
public partial class NonConvexFrustumCloudSelectionVolume : CloudSelectionVolume
{
    private readonly Plane _nearPlane;
    private readonly List<NVector3> _polygon;
    private readonly NVector3 _centerOfProjection;

    internal NonConvexFrustumCloudSelectionVolume(NVector3f viewNormal, double directionFilterAngle, bool isAdditive, Plane nearPlane,
        NVector3 centerOfProjection, List<NVector3> polyPoints, bool showingBoundariesOnly)
        : base(viewNormal, directionFilterAngle, isAdditive, showingBoundariesOnly)
    {
        _nearPlane = nearPlane;
        _polygon = polyPoints;
        _centerOfProjection = centerOfProjection;

        PrecomputeValues();
    }

    protected NonConvexFrustumCloudSelectionVolume(NonConvexFrustumCloudSelectionVolume other) : base(other)
    {
        _nearPlane = new Plane(other._nearPlane);
        // The polygon list is copied, so the two volumes do not share it.
        _polygon = other._polygon.ToList();
        _centerOfProjection = other._centerOfProjection;
        PrecomputeValues();
    }

    protected NonConvexFrustumCloudSelectionVolume(BlurSerializer s) : base(s)
    {
        _nearPlane = (Plane)(s.ReadObject())!;
        _polygon = s.ReadList<NVector3>();
        _centerOfProjection = s.Read<NVector3>();

        PrecomputeValues();
    }

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(_nearPlane);
        s.Write(_polygon);
        s.Write(_centerOfProjection);
    }

    private NTransform _inverseTransform = null;
    double cDist = 0;
    double cPx = 0;
    double cPy = 0;

    private void PrecomputeValues()
    {
        _inverseTransform = !_nearPlane.Transform;
        
        // An invalid centre has a NaN x; cDist, cPx and cPy then stay 0 and are not used.
        if (!double.IsNaN(_centerOfProjection.x))
        {
            var proj = _nearPlane.ProjectPointToPlane(_centerOfProjection);
            cDist = proj.Distance(_centerOfProjection);
            cPx = proj.x;
            cPy = proj.y;
        }
    }

    public override bool DoesVolumeAffectScanline(List<NVector3> pts)
    {
        // No scanline is culled, so every candidate point reaches the per-point test.
        return true;
    }

    public override List<int> GetIndicesInVolume(HashSet<int> indices, List<NVector3> candidatePts,
        List<NVector3f> candidateDirections, bool useSingleDirection)
    {
        List<int> validPoints = new List<int>();
        foreach (var index in indices)
        {
            var ptInWorld = candidatePts[index];

            // Maps the point into the plane's frame, drops its height and maps it back, which
            // gives its foot on the near plane.
            var ptInPlane = _inverseTransform * ptInWorld;
            ptInPlane = ptInPlane.ZeroZComponent();
            ptInPlane = _nearPlane.Frame * ptInPlane;

            if (!double.IsNaN(_centerOfProjection.x))
            {
                var pDist = ptInPlane.Distance(ptInWorld);

                // With cDist 10 and pDist 10, scale is 10 / 20 = 0.5, so a foot 4 units from (cPx,
                // cPy) in x moves to 2. pDist is a distance, so the side of the plane does not
                // matter.
                var scale = cDist / (pDist + cDist);
                var dY = (ptInPlane.y - cPy) * scale;
                var dX = (ptInPlane.x - cPx) * scale;

                ptInPlane = new NVector3(cPx + dX, cPy + dY, ptInPlane.z);
            }

            bool isInPolygon = false;
            // Even-odd test on x and y: each edge that straddles the point's y and crosses to its
            // right flips the result. A point inside a square gets one flip and is kept.
            for (int i = 0, j = _polygon.Count - 1; i < _polygon.Count; j = i++)
            {
                if (((_polygon[i].y > ptInPlane.y) != (_polygon[j].y > ptInPlane.y)) &&
                    (ptInPlane.x < (_polygon[j].x - _polygon[i].x) * (ptInPlane.y - _polygon[i].y) / (_polygon[j].y - _polygon[i].y) +
                     _polygon[i].x))
                {
                    isInPolygon = !isInPolygon;
                }
            }

            if (isInPolygon)
            {
                if (useSingleDirection || DoesDirectionPassAngleFilter(candidateDirections, index))
                {
                    validPoints.Add(index);
                }
            }
        }

        return validPoints;
    }

    public override object Clone()
    {
        return new NonConvexFrustumCloudSelectionVolume(this);
    }
}
