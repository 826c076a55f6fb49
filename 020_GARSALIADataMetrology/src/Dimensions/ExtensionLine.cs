/*
 * Defines an extension line by an origin point, a direction and an optional geometry reference,
 * plus a holder for the pieces a line is split into around a feature. TryCreateExtensionLine casts
 * from the origin along the direction and ends the line at the intersection point the geometry
 * reports. CreateDefaultExtensionLinesForArc builds fallback lines in the arc's own frame and maps
 * them through arc.Frame. SegmentedExtensionLine.ApplyFrameToLine applies a transform to both end
 * points of a line.
 */
using System;
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Metrology.Dimensions;

/// <summary>
/// Class representing an GARSALIA defined extension line used for dimensioning
/// </summary>
[Blur("ExtensionLine", 0)]
public partial class ExtensionLine : IBlurSerializable
{
    public NVector3 OriginPoint { get; }
    public NVector3 Direction { get; set; }

    [CanBeNull]
    private GeometryBase? GeometryReference { get; set; }

    public ExtensionLine(NVector3 originPoint, NVector3 direction, GeometryBase geometryReference)
    {
        OriginPoint = originPoint;
        Direction = direction;
        GeometryReference = geometryReference;
    }

    protected ExtensionLine(BlurSerializer s)
    {
        OriginPoint = s.Read<NVector3>();
        Direction = s.Read<NVector3>();
        GeometryReference = (GeometryBase?)s.ReadObject();
    }

    public void Serialize(BlurSerializer s)
    {
        s.Write(OriginPoint);
        s.Write(Direction);
        s.Write(GeometryReference);
    }

    public bool TryCreateExtensionLine(IIntersectionFinder geom, out Line? extensionLine)
    {
        extensionLine = null;

        NVector3 intersectionPoint = default;
        // When there is no intersection, the out line stays null and false is returned.
        if (!geom.FindIntersectingPoint(OriginPoint, Direction, ref intersectionPoint))
            return false;

        extensionLine = new Line(OriginPoint, intersectionPoint);
        return true;
    }

    public static (Line extensionLineA, Line extensionLineB) CreateDefaultExtensionLinesForArc(Arc arc)
    {
        // In the arc frame, the first line runs along +X and the second along the span angle, both
        // from 0.25 to 1.2 times the radius. For radius 4 and a 90 degree span, they run from
        // (1,0,0) to (4.8,0,0) and from about (0,1,0) to (0,4.8,0).
        double radius = arc.Radius;
        double bandwidth = 0.25 * radius;
        double extension = 1.2 * radius;
        NVector3 smallExtLow = new NVector3(bandwidth, 0, 0);
        NVector3 smallExtensionHigh = new NVector3(extension, 0, 0);

        // Converts the span from degrees to radians; the factor is pi/180.
        double rads = 0.017453292519943295 * arc.SpanDeg;
        NVector3 largeExtensionLow = new NVector3(bandwidth * Math.Cos(rads), bandwidth * Math.Sin(rads), 0);
        NVector3 largeExtensionHigh = new NVector3(extension * Math.Cos(rads), extension * Math.Sin(rads), 0);

        Line _largeExtension = new Line(largeExtensionLow, largeExtensionHigh);
        Line _smallExtension = new Line(smallExtLow, smallExtensionHigh);

        // The local lines are mapped by arc.Frame, so callers get them in the coordinates that
        // frame maps into.
        Line smallExt = SegmentedExtensionLine.ApplyFrameToLine(_smallExtension, arc.Frame);
        Line largeExt = SegmentedExtensionLine.ApplyFrameToLine(_largeExtension, arc.Frame);

        return (smallExt, largeExt);
    }
}

/// <summary>
/// Holds up to three pieces of an extension line; DimensionArc reads the first non-null one in the
/// order BeforeGeom, ThroughGeom, AfterGeom.
/// </summary>
public class SegmentedExtensionLine
{
    [CanBeNull]
    public Line? BeforeGeom { get; set; }
    [CanBeNull]
    public Line? ThroughGeom { get; set; }
    [CanBeNull]
    public Line? AfterGeom { get; set; }

    public void ApplyFrame(NTransform frame)
    {
        BeforeGeom = ApplyFrameToLine(BeforeGeom, frame);
        ThroughGeom = ApplyFrameToLine(ThroughGeom, frame);
        AfterGeom = ApplyFrameToLine(AfterGeom, frame);
    }

    /// <summary>
    /// Null lines pass through as null, so ApplyFrame works with any piece unset; otherwise a new
    /// Line is built from the two transformed end points.
    /// </summary>
    public static Line? ApplyFrameToLine(Line? line, NTransform frame)
    {
        if (line is null)
            return null;

        line.GetEndPoints(out NVector3 pointA, out NVector3 pointB);
        return new Line(frame * pointA, frame * pointB);
    }
}
