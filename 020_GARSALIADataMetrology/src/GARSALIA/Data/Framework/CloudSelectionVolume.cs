/*
 * Base for volumes that pick cloud points. It holds the view normal, an optional direction-filter
 * angle, the additive flag and a set of chunk indices, and writes them in that order after the
 * base flag. The static factory turns the rays through a selection polygon's corners into a
 * cylinder, a convex frustum or a non-convex frustum. Callers then use DoesVolumeAffectScanline to
 * skip whole scanlines and GetIndicesInVolume to keep the points inside, with the angle filter
 * applied to each point.
 */
using GARSALIA.Core;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Framework;

/// <summary>
/// A volume drawn in a view used to select points that reside within the volume.
/// </summary>
[Blur("CloudSelectionVolume", 1)]
public abstract class CloudSelectionVolume : ViewBasedSelectionOperation, ICloneable
{
    protected const double MAX_FOCAL_DEPTH = 12.0;
    protected readonly NVector3f _viewNormal;
    protected readonly double _directionFilterAngle;

    protected CloudSelectionVolume(NVector3f viewNormal, double directionFilterAngle, bool isAdditive,
        bool boundariesOnlyView) : base(boundariesOnlyView)
    {
        _viewNormal = viewNormal;
        _directionFilterAngle = directionFilterAngle;

        IsAdditive = isAdditive;
    }

    protected CloudSelectionVolume(CloudSelectionVolume other) : base(other)
    {
        _viewNormal = other._viewNormal;
        _directionFilterAngle = other._directionFilterAngle;
        IsAdditive = other.IsAdditive;
        // A null set stays null; otherwise the copy gets its own set, so changing one volume's
        // chunks leaves the other unchanged.
        if (null != other.ChunkIndicesToTest)
        {
            ChunkIndicesToTest = new HashSet<int>(other.ChunkIndicesToTest);
        }
    }

    protected CloudSelectionVolume(BlurSerializer s) : base(s)
    {
        int ver = s.GetSavedSchema(typeof(CloudSelectionVolume));
        // For schema 0 data the stream steps back one byte before the view normal is read, and two
        // bools after IsAdditive are read and dropped, so the later fields line up.
        if (ver < 1)
        {
            s.Stream.Position -= 1;
        }

        _viewNormal = s.Read<NVector3f>();
        _directionFilterAngle = s.ReadDouble();
        IsAdditive = s.ReadBool();
        if (ver < 1)
        {
            s.ReadBool();
            s.ReadBool();
        }

        ChunkIndicesToTest = s.ReadHashSet<int>();
    }

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(_viewNormal);
        s.Write(_directionFilterAngle);
        s.Write(IsAdditive);
        s.Write(ChunkIndicesToTest);
    }

    public bool FiltersDirections => _directionFilterAngle != 0;

    public bool DoesDirectionPassAngleFilter(List<NVector3f> candidateDirections, int idx)
    {
        // A zero angle (FiltersDirections is false) or a null direction list lets every point
        // pass.
        if (_directionFilterAngle == 0 || candidateDirections == null)
        {
            return true;
        }

        return candidateDirections[idx].AngleBetween(_viewNormal) <= _directionFilterAngle;
    }

    public bool IsAdditive { get; }

    public HashSet<int> ChunkIndicesToTest { get; set; }

    /// <summary>
    /// A volume from the rays through the corners of a selection polygon, in order: one ray gives a
    /// cylinder along it, a convex polygon a frustum bounded by the planes through neighbouring rays,
    /// any other a non-convex frustum (projected through the rays' common point; none when parallel).
    /// </summary>
    public static CloudSelectionVolume MakeWorldSelectionVolumeFromBoundingRays(NVector3 viewDirection,
        double directionFilterAngle, bool isAdditive, List<Ray> rays, bool boundariesOnly)
    {
        NVector3f viewNormal = viewDirection.ToNVector3f();
        // Fewer than three rays give a cylinder along the first ray alone, so the list must hold
        // at least one ray.
        if (rays.Count < 3)
        {
            return new CloudSelectionCylinder(viewNormal, directionFilterAngle, isAdditive, rays[0], boundariesOnly);
        }

        int n = rays.Count;
        // The average ray direction serves as the view axis, and the average start point serves as
        // the polygon's centre.
        NVector3 axis = rays.Select(r => r.normal).Avg().Normalize();
        NVector3 center = rays.Select(r => r.startPoint).Avg();
        // Each entry is the turn at corner i+1: the cross product of consecutive edges, measured
        // along the axis. For a square listed counter-clockwise about the axis, every turn is
        // positive.
        var turns = Enumerable.Range(0, n).Select(i =>
        {
            NVector3 a = rays[i].startPoint, b = rays[(i + 1) % n].startPoint, c = rays[(i + 2) % n].startPoint;
            return (b - a).Cross(c - b).Dot(axis);
        }).ToList();
        // Mixed signs mean a reflex corner, while zero turns from collinear corners do not break
        // convexity.
        if (turns.All(t => t >= 0) || turns.All(t => t <= 0))
        {
            var planes = new List<NVector4>(n);
            for (int i = 0; i < n; i++)
            {
                NVector3 s = rays[i].startPoint;
                NVector3 normal = rays[i].normal.Cross(rays[(i + 1) % n].startPoint - s).Normalize();
                // Oriented so the inside of the polygon is on the positive side.
                planes.Add(new NVector4(normal.Dot(center - s) < 0 ? -normal : normal, s));
            }
            return new ConvexFrustumCloudSelectionVolume(viewNormal, directionFilterAngle, isAdditive, planes, boundariesOnly);
        }

        var nearPlane = new Plane(new NTransform(rays[0].startPoint, axis));
        // The common point of the rays: the point of ray 0 nearest the ray halfway round.
        NVector3 d0 = rays[0].normal, dk = rays[n / 2].normal, w = rays[0].startPoint - rays[n / 2].startPoint;
        // This is the closest-point formula for two lines. denom falls to zero for parallel
        // directions, and the apex is then left invalid, so the non-convex volume skips its
        // perspective scaling.
        double b = d0.Dot(dk), denom = d0.Dot(d0) * dk.Dot(dk) - b * b;
        NVector3 apex = denom < 1e-12
            ? NVector3.Invalid
            : rays[0].startPoint + d0 * ((b * dk.Dot(w) - dk.Dot(dk) * d0.Dot(w)) / denom);
        return new NonConvexFrustumCloudSelectionVolume(viewNormal, directionFilterAngle, isAdditive, nearPlane, apex,
            rays.Select(r => nearPlane.ProjectPointToPlane(r.startPoint)).ToList(), boundariesOnly);
    }

    public abstract CloudSelectionVolume GetCopyMappedFromWorldToFrame(NTransform frame);

    public abstract bool DoesVolumeAffectScanline(List<NVector3> pts);

    public abstract List<int> GetIndicesInVolume(HashSet<int> indices, List<NVector3> candidatePts,
        List<NVector3f> candidateDirections, bool useSingleDirection);

    public abstract object Clone();
}
