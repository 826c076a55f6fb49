using GARSALIA.Core;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Metrology.Dimensions;

public partial class ExtensionLine
{
    /// <summary>
    /// Splits the extension line where its feature lies along it: before the feature, through it, and after it from
    /// the gap past the feature's far end to the line's end lengthened by the continuation percentage. False when there
    /// is no feature or nothing is left after it.
    /// </summary>
    public bool RemoveGeometryFromExtensionLine(Line line, double gapDistanceBetweenFeatureAndExtensionLine, double extensionLineContinuationPercentage,
        out SegmentedExtensionLine segmentedExtensionLine)
    {
        segmentedExtensionLine = null;
        if (GeometryReference == null || line == null)
            return false;
        line.GetEndPoints(out NVector3 start, out NVector3 end);
        double length = start.Distance(end);
        if (length <= 0)
            return false;
        NVector3 dir = (end - start) / length;
        var featurePts = GeometryReference switch
        {
            Line l => new[] { l.GetRay().startPoint, l.GetRay().EndPoint },
            IRay r when r.GetRay().Length.HasValue => new[] { r.GetRay().startPoint, r.GetRay().EndPoint },
            _ => new[] { GeometryReference.GetOrigin() }
        };
        double tMin = Math.Clamp(featurePts.Min(p => (p - start).Dot(dir)), 0, length);
        double tMax = Math.Clamp(featurePts.Max(p => (p - start).Dot(dir)), 0, length);
        double afterStart = tMax + gapDistanceBetweenFeatureAndExtensionLine;
        double afterEnd = length * (1 + extensionLineContinuationPercentage / 100.0);
        if (afterStart >= afterEnd)
            return false;
        segmentedExtensionLine = new SegmentedExtensionLine
        {
            BeforeGeom = tMin > 0 ? new Line(start, start + dir * tMin) : null,
            ThroughGeom = tMax > tMin ? new Line(start + dir * tMin, start + dir * tMax) : null,
            AfterGeom = new Line(start + dir * afterStart, start + dir * afterEnd)
        };
        return true;
    }
}
