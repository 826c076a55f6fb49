/*
 * Selects cloud points that lie within 0.001 of a ray's axis, with an optional direction filter
 * taken from the base class. DoesVolumeAffectScanline first decides whether a scanline comes close
 * enough to the axis to be worth testing, and GetIndicesInVolume then tests each candidate point.
 */
using GARSALIA.Core;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Framework;

/// <summary>
/// Represents a cylinder shape that selects cloud points that reside inside of it.
/// </summary>
[Blur("CloudSelectionCylinder", 0)]
public partial class CloudSelectionCylinder : CloudSelectionVolume
{
    private const double RADIUS = 0.001;
    public static double Radius => RADIUS;

    /// <summary>
    /// Equals RADIUS squared (0.001² = 1e-06), so points are compared against squared distances and
    /// no square root is needed.
    /// </summary>
    private const double RADIUS_SQUARED = 1e-06;

    private readonly Line _axisLine;

    public Ray Ray { get; }

    public CloudSelectionCylinder(CloudSelectionCylinder other) : base(other)
    {
        Ray = new Ray(other.Ray);
        _axisLine = new Line(other._axisLine);
    }

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(Ray);
    }

    public override bool DoesVolumeAffectScanline(List<NVector3> pts)
    {
        LineFactory.MakeLine(new Line(pts[0], pts[^1]), _axisLine, out var shared, out string errMsg);
        // The line that LineFactory builds from the scanline's end-to-end line and the axis must
        // be no longer than 12 + 0.001 = 12.001.
        return shared.Length <= MAX_FOCAL_DEPTH + RADIUS;
    }

    public override List<int> GetIndicesInVolume(HashSet<int> indices, List<NVector3> candidatePts,
        List<NVector3f> candidateDirections, bool useSingleDirection)
    {
        List<int> validPoints = new List<int>();
        foreach (var index in indices)
        {
            if (candidatePts[index].SquaredDistanceFromAxisToPointGivenStartAndDirection(Ray.startPoint, Ray.normal) <=
                RADIUS_SQUARED)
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
        return new CloudSelectionCylinder(this);
    }
}
