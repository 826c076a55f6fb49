/*
 * Selects points inside a convex frustum given as plane coefficients, one plane per polygon edge,
 * with the inside on each plane's non-below side. Every constructor builds a second, shifted copy
 * of the planes. DoesVolumeAffectScanline uses only that copy to decide, from a scanline's two end
 * points, whether the scanline can touch the volume. GetIndicesInVolume then tests each point
 * against the unshifted planes and the direction filter.
 */
using GARSALIA.Core;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Framework;

/// <summary>
/// A cloud selection volume that corresponds to a frustrum of a view.
/// </summary>
[Blur("ConvexFrustumCloudSelectionVolume", 0)]
public partial class ConvexFrustumCloudSelectionVolume : CloudSelectionVolume
{
    /// <summary>
    /// Filled by PrepareForTesting, which each constructor calls last; it is null only until then.
    /// </summary>
    private List<NVector4>? _testPlaneCoefficients;

    public List<NVector4> PlaneCoefficients { get; }

    internal ConvexFrustumCloudSelectionVolume(NVector3f viewNormal, double directionFilterAngle, bool isAdditive,
        List<NVector4> planeInfo, bool boundariesOnly)
        : base(viewNormal, directionFilterAngle, isAdditive, boundariesOnly)
    {
        PlaneCoefficients = planeInfo;
        PrepareForTesting();
    }

    public ConvexFrustumCloudSelectionVolume(ConvexFrustumCloudSelectionVolume other) : base(other)
    {
        PlaneCoefficients = new List<NVector4>(other.PlaneCoefficients);
        PrepareForTesting();
    }

    protected ConvexFrustumCloudSelectionVolume(BlurSerializer s) : base(s)
    {
        PlaneCoefficients = (s.ReadList<NVector4>())!;
        PrepareForTesting();
    }

    private void PrepareForTesting()
    {
        _testPlaneCoefficients = new List<NVector4>(PlaneCoefficients.Count);
        foreach (var plane in PlaneCoefficients)
        {
            // The w term is raised by MAX_FOCAL_DEPTH (12). For unit normals, which the factory
            // makes, this moves each plane 12 units along its normal.
            _testPlaneCoefficients.Add(new NVector4(plane.x, plane.y, plane.z, plane.w + MAX_FOCAL_DEPTH));
        }
    }

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(PlaneCoefficients);
    }
    
    public override bool DoesVolumeAffectScanline(List<NVector3> pts)
    {
        var ptFront = pts[0];
        var ptBack = pts[^1];

        foreach (var plane in _testPlaneCoefficients!)
        {
            // When both ends are below the same plane, the whole segment is outside that plane, so
            // the scanline cannot touch the volume.
            if (Plane.IsPointBelow(ptFront, plane) && Plane.IsPointBelow(ptBack, plane))
            {
                return false;
            }
        }

        var intersections = new List<NVector3>(2);
        for (int i = 0; i < _testPlaneCoefficients.Count; i++)
        {
            var plane = _testPlaneCoefficients[i];
            // A NaN x means the segment's line gives no point on this plane. A point counts only
            // when it is not below any other plane, so it lies on a face of the test volume.
            var ptInt = PointFactory.GetLinePlaneIntersection(ptFront, ptBack, plane);
            if (!double.IsNaN(ptInt.x))
            {
                bool intersects = true;
                for (int j = 0; j < _testPlaneCoefficients.Count; j++)
                {
                    if (i != j)
                    {
                        NVector4 cmpPlane = _testPlaneCoefficients[j];
                        if (Plane.IsPointBelow(ptInt, cmpPlane))
                        {
                            intersects = false;
                            break;
                        }
                    }
                }

                if (intersects)
                {
                    intersections.Add(ptInt);
                    if (intersections.Count == 2)
                    {
                        break;
                    }
                }
            }
        }

        // With fewer than two face crossings, the answer depends on whether the front end lies
        // inside every test plane.
        if (intersections.Count < 2)
        {
            for (int j = 0; j < _testPlaneCoefficients.Count; j++)
            {
                var cmpPlane = _testPlaneCoefficients[j];
                if (Plane.IsPointBelow(ptFront, cmpPlane))
                {
                    return false;
                }
            }

            return true;
        }

        var ptsAboveFront = 0;
        var ptsAboveBack = 0;

        foreach (var plane in _testPlaneCoefficients!)
        {
            if (!Plane.IsPointBelow(ptFront, plane))
            {
                ptsAboveFront++;
            }

            if (!Plane.IsPointBelow(ptBack, plane))
            {
                ptsAboveBack++;
            }
        }

        // A count equal to the plane count means that end point is inside the test volume. The
        // result is true when either end is inside, or when neither end is.
        if (ptsAboveFront == _testPlaneCoefficients.Count || ptsAboveBack == _testPlaneCoefficients.Count ||
            (ptsAboveFront < _testPlaneCoefficients.Count && ptsAboveBack < _testPlaneCoefficients.Count))
        {
            return true;
        }

        return false;
    }

    public override List<int> GetIndicesInVolume(HashSet<int> indices, List<NVector3> candidatePts,
        List<NVector3f> candidateDirections, bool useSingleDirection)
    {
        List<int> validPoints = new List<int>();
        foreach (var index in indices)
        {
            var pt = candidatePts[index];

            bool inVolume = true;
            foreach (var coefficients in PlaneCoefficients)
            {
                // A single plane with the point below it is enough to reject the point, so the
                // loop stops there.
                if (Plane.IsPointBelow(pt, coefficients))
                {
                    inVolume = false;
                    break;
                }
            }

            if (inVolume)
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
        return new ConvexFrustumCloudSelectionVolume(this);
    }
}
