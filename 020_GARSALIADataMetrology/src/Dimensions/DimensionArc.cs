/*
 * Extends an Arc with two extension lines, ExtA and ExtB, and turns them into drawable segmented
 * lines for an angular dimension. TryCreateExtensionLines clips each stored line against the arc
 * through the overridable TryToCreateExtensionLine and then cuts a gap around the feature. When a
 * stored line is missing or does not meet the arc, it falls back to default lines built from the
 * arc's radius and span. IsParallelOrNearParallel compares the two line directions and, when they
 * are close to parallel, supplies points and a frame for a linear layout between the line origins.
 * Serialization writes the arc and then both extension lines in a fixed order.
 */
using GARSALIA.Core;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Metrology.Dimensions;

/// <summary>
/// Class representing an GARSALIA defined arc used for dimensioning
/// </summary>
[Blur("DimensionArc")]
public class DimensionArc : Arc
{
    /// <inheritdoc cref="ExtA"/>
    public DimensionArc(Arc a, ExtensionLine extA, ExtensionLine extB) : base(a)
    {
        this.ExtA = extA;
        this.ExtB = extB;
    }
    /// <inheritdoc cref="ExtA"/>
    public DimensionArc(DimensionArc a) : this(a, a.ExtA, a.ExtB)
    {
    }

    /// <summary>An arc with the default extension lines of <see cref="ExtensionLine.CreateDefaultExtensionLinesForArc"/>.</summary>
    public static DimensionArc CreateWithDefaultExtensionLines(Arc a)
    {
        // Only the first end point and the direction of each default line are kept, and the new
        // extension lines carry no geometry reference.
        var (lineA, lineB) = ExtensionLine.CreateDefaultExtensionLinesForArc(a);
        lineA.GetEndPoints(out var a0, out _);
        lineB.GetEndPoints(out var b0, out _);
        return new DimensionArc(a, new ExtensionLine(a0, lineA.GetDirection(), null), new ExtensionLine(b0, lineB.GetDirection(), null));
    }

    protected DimensionArc(BlurSerializer s) : base(s)
    {
        ExtA = (ExtensionLine)s.ReadObject();
        ExtB = (ExtensionLine)s.ReadObject();
    }

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(this.ExtA);
        s.Write(this.ExtB);
    }

    /// <summary>
    /// Gets the extension line from the center of the arc.
    /// </summary>
    public ExtensionLine ExtA { get; }
    /// <summary>
    /// Gets the extension line from the end of the arc.
    /// </summary>
    public ExtensionLine ExtB { get; }

    public bool TryCreateExtensionLines
    (
        Arc arc,
        double gapDistanceBetweenFeatureAndExtensionLine,
        double extensionLineContinuationPercentage,
        out SegmentedExtensionLine? segmentedExtensionA,
        out SegmentedExtensionLine? segmentedExtensionB
    )
    {
        // Both outputs start as null so that every exit path has assigned them.
        segmentedExtensionA = null;
        segmentedExtensionB = null;
        (Line extensionLineA, Line extensionLineB)? defaultExtensionLine = null;

        (Line extensionLineA, Line extensionLineB) getDefaultExtensionLine()
        {
            // Computes the default lines lazily and caches them, so the A and B fallbacks share
            // one computation and none happens when both stored lines succeed.
            if (defaultExtensionLine is not null)
                return defaultExtensionLine.Value;

            (Line extensionLineA, Line extensionLineB) defaultResult = ExtensionLine.CreateDefaultExtensionLinesForArc(arc);
            defaultExtensionLine = defaultResult;
            return defaultResult;
        }

        bool tryGetExtensionLine(ExtensionLine? extLine, out SegmentedExtensionLine? segmentedExtensionLine)
        {
            segmentedExtensionLine = null;

            if (extLine is not null)
            {
                // The stored line must first meet the arc. RemoveGeometryFromExtensionLine then
                // splits the clipped line using the gap distance and continuation percentage, and
                // if that split fails, the whole clipped line is kept as AfterGeom.
                if (TryToCreateExtensionLine(extLine, arc, out Line? clippedLine))
                {
                    if (!extLine.RemoveGeometryFromExtensionLine(clippedLine,
                        gapDistanceBetweenFeatureAndExtensionLine, extensionLineContinuationPercentage, out segmentedExtensionLine))
                    {
                        segmentedExtensionLine = new SegmentedExtensionLine { AfterGeom = clippedLine };
                    }
                }
            }

            return segmentedExtensionLine is not null;
        }

        // A null or non-intersecting ExtA falls back to the first default line, the one along the
        // start of the span; ExtB falls back to the second.
        if (!tryGetExtensionLine(ExtA, out segmentedExtensionA))
        {
            (Line extensionLineA, _) = getDefaultExtensionLine();
            segmentedExtensionA = new SegmentedExtensionLine { AfterGeom = extensionLineA };
        }
        if (!tryGetExtensionLine(ExtB, out segmentedExtensionB))
        {
            (_, Line extensionLineB) = getDefaultExtensionLine();
            segmentedExtensionB = new SegmentedExtensionLine { AfterGeom = extensionLineB };
        }

        // Both sides are mapped through !arc.Frame before the usable segment is picked.
        segmentedExtensionA.ApplyFrame(!arc.Frame);
        segmentedExtensionB.ApplyFrame(!arc.Frame);

        // The first non-null piece is taken in the order before, through, after; the method
        // returns true only when both sides have one.
        Line? extLine1 = segmentedExtensionA.BeforeGeom ?? segmentedExtensionA.ThroughGeom ?? segmentedExtensionA.AfterGeom;
        Line? extLine2 = segmentedExtensionB.BeforeGeom ?? segmentedExtensionB.ThroughGeom ?? segmentedExtensionB.AfterGeom;

        return extLine1 is not null && extLine2 is not null;
    }

    /// <summary>
    /// Hook for subclasses to change how a stored extension line is clipped against the arc; this
    /// version only asks the line for its intersection with the arc.
    /// </summary>
    protected virtual bool TryToCreateExtensionLine(ExtensionLine extLine, Arc arc, out Line? lineFromOriginToIntersect)
    {
        return extLine.TryCreateExtensionLine(arc, out lineFromOriginToIntersect);
    }

    /// <summary>
    /// Checks whether the extension lines are parallel or nearly parallel and,
    /// if so, provides their origin points and a frame along the line between them.
    /// </summary>
    public void IsParallelOrNearParallel(out bool isParallel, out bool isNearParallel, out NVector3 linearDimensionPtA, out NVector3 linearDimensionPtB, out NTransform? frame)
    {
        frame = null;
        linearDimensionPtA = NVector3.Invalid;
        linearDimensionPtB = NVector3.Invalid;
        isParallel = isNearParallel = false;

        // If either line is missing, every output keeps its invalid or false default.
        if (ExtA is null || ExtB is null)
            return;

        NVector3 ptAm = ExtA.Direction.Normalize();
        NVector3 ptBm = ExtB.Direction.Normalize();
        // For unit directions, the squared cross length equals the squared sine of the angle
        // between them. Zero means parallel, and the 0.05 cut-off covers angles below about 12.9
        // degrees, or within that of 180 degrees.
        NVector3 crossVector = ptAm.Cross(ref ptBm);
        double lengthVector = crossVector.LengthSquared();
        isParallel = lengthVector.IsZeroWithinTolerance(1e-14); // Parallel vectors' cross product MUST equal the zero vector

        isNearParallel = false;
        isNearParallel = lengthVector < 0.05;
        if (!isParallel && !isNearParallel)
            return;

        // The two origin points define a line whose frame, with its Z and X axes swapped, is
        // returned.
        linearDimensionPtA = ExtA.OriginPoint;
        linearDimensionPtB = ExtB.OriginPoint;
        Line line = new Line(linearDimensionPtA, linearDimensionPtB);
        frame = line.Frame;
        frame.SwapZAndXAxis();
    }
}
