/*
 * Adds an optional apex geometry to a dimension arc and shortens each extension line where it
 * crosses that geometry. The TryToCreateExtensionLine override first gets the ordinary clipped
 * line from DimensionArc. Then, if the apex geometry can intersect lines and does cross this one,
 * the line is replaced by the part before the crossing or, failing that, the part after it.
 */
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Metrology.Dimensions;

/// <summary>
/// Class representing an GARSALIA defined arc used for dimensioning that will angularly extend to the geometry reference if required
/// </summary>
[Blur("DimensionArcWithApex")]
public class DimensionArcWithApex : DimensionArc
{
    [CanBeNull]
    public GeometryBase? ApexGeometry { get; }

    /// <inheritdoc cref="ApexGeometry"/>
    public DimensionArcWithApex(DimensionArc dimensionArc, GeometryBase? apexGeometry) : base(dimensionArc)
    {
        this.ApexGeometry = apexGeometry;
    }

    protected DimensionArcWithApex(BlurSerializer s) : base(s)
    {
        ApexGeometry = (GeometryBase?)s.ReadObject();
    }

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(ApexGeometry);
    }

    protected override bool TryToCreateExtensionLine(ExtensionLine extLine, Arc arc, out Line? lineFromOriginToIntersect)
    {
        // An apex geometry that is null or cannot intersect lines leaves the base behavior
        // unchanged.
        var intersectableGeometry = this.ApexGeometry as IFindLineIntersection;
        if (intersectableGeometry is null)
            // What's going on here - the geometry type doesn't allow this
            return base.TryToCreateExtensionLine(extLine, arc, out lineFromOriginToIntersect);

        if (base.TryToCreateExtensionLine(extLine, arc, out lineFromOriginToIntersect) is false)
            return false;

        // If there is no crossing within the apex geometry, the base line is kept and success is
        // still reported.
        if (!intersectableGeometry.TryGetLineThatIntersectsWithinGeom(lineFromOriginToIntersect, out Line? interceptingSection))
            return true;

        interceptingSection.GetSegments(lineFromOriginToIntersect, out Line? beforeSegment, out Line? throughSegment, out Line? afterSegment);

        // When only a through segment exists, the line stays as the base produced it.
        if (beforeSegment is not null) lineFromOriginToIntersect = beforeSegment;
        else if (afterSegment is not null) lineFromOriginToIntersect = afterSegment;

        return true;
    }
}
