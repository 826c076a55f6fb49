using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Constructions;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Metrology.MetrologyBuilding_Toys;

public partial class CaliperFeatureToy
{
    /// <summary>
    /// Nominal caliper: each pad point projected to its reference (the second falls back to the first reference),
    /// measured along the first pad's direction (the override when given). Sets the nominal line and critical points.
    /// </summary>
    private string ComputeNominal(PointToyBase firstPoint, IProjectionTarget firstReference, PointToyBase secondPoint,
        IProjectionTarget secondReference, NVector3 directionOverride)
    {
        if (firstReference == null || secondPoint == null)
            return Strings.Missing_nominal_geometry;
        PointAndNormal pad1 = firstReference.ProjectPoint(firstPoint.Point, NVector3f.Invalid);
        PointAndNormal pad2 = (secondReference ?? firstReference).ProjectPoint(secondPoint.Point, NVector3f.Invalid);
        if (pad1 == null || pad2 == null || !pad1.point.IsValid() || !pad2.point.IsValid())
            return Strings.Missing_nominal_geometry;
        if (directionOverride.IsValid())
            pad1.normal = directionOverride;
        if (!pad1.normal.IsValid())
            return Strings.Missing_nominal_geometry;
        pad1.normal = pad1.normal.Normalize();
        DetermineModeAndUpdateFirstPadDirection(pad1, pad2.point);
        NVector3 end = pad1.point + pad1.normal * (pad2.point - pad1.point).Dot(pad1.normal);
        GetCaliperToy().Nominal = new Line(pad1.point, end);
        SetCriticalPoint(GetFirstPadCriticalPoint().GetNominal(), pad1.point, pad1.normal);
        SetCriticalPoint(GetSecondPadCriticalPoint().GetNominal(), end, pad1.normal.Reverse());
        return null;
    }

    /// <summary>
    /// Actual caliper: each pad sits at its point, facing along its direction (override, else the nominal pad
    /// normal, else fitted from the data), and rests on the data point furthest along it inside the pad. Without a
    /// second point the second pad works on the first pad's data from the opposite side.
    /// </summary>
    private string ComputeActual(PointToyBase firstPoint, PointToyBase secondPoint, NVector3 directionOverride)
    {
        var (cloud1, points1) = FarmInputsFromInputContents(new InputBucketContents(GetFirstPadActualBucket().GetChildToysAndDrillContainersOrdered(), true), out string error);
        if (error != null)
            return error;
        var (cloud2, points2) = FarmInputsFromInputContents(new InputBucketContents(GetSecondPadActualBucket().GetChildToysAndDrillContainersOrdered(), true), out error);
        if (error != null)
            return error;
        if (cloud2 == null && points2 == null)
            (cloud2, points2) = (cloud1, points1);
        if (cloud1 == null && points1 == null)
            return Strings.Insufficient_Data;

        NVector3 d1 = directionOverride;
        if (!d1.IsValid() && GetCaliperToy().Nominal != null)
            d1 = (GetFirstPadCriticalPoint().GetNominal() as PointToy)?.Normal ?? NVector3.Invalid;
        if (!d1.IsValid())
            d1 = DetermineDirectionFromData(firstPoint, SearchLength, cloud1, points1?.ToList());
        if (!d1.IsValid() || d1.Length() == 0)
            return Strings.Insufficient_Data;
        var pad1 = new PointAndNormal(firstPoint.Point, d1.Normalize());
        DetermineModeAndUpdateFirstPadDirection(pad1, secondPoint?.Point ?? NVector3.Invalid);
        NVector3 c2 = secondPoint?.Point ?? firstPoint.Point;
        NVector3 n2 = (secondPoint as PointToy)?.Normal ?? NVector3.Invalid;
        NVector3 d2 = secondPoint == null ? pad1.normal.Reverse() : UpdateSecondPadDirection(pad1.normal, n2, pad1.normal.Reverse()).Normalize();

        if (!RestPad(pad1.point, pad1.normal, FirstPadRadius, cloud1, points1, PrescribedChild.Generic3, out NVector3 contact1) ||
            !RestPad(c2, d2, LockPadRadii ? FirstPadRadius : SecondPadRadius, cloud2, points2, PrescribedChild.Generic4, out NVector3 contact2))
            return Strings.Insufficient_Data;

        NVector3 end = contact1 + pad1.normal * (contact2 - contact1).Dot(pad1.normal);
        CaliperToy caliperToy = GetCaliperToy();
        caliperToy.Actual = new Line(contact1, end);
        caliperToy.StartPoint = new PointGeometry(contact1, pad1.normal);
        caliperToy.EndPoint = new PointGeometry(end, d2);
        SetCriticalPoint(GetFirstPadCriticalPoint().GetActualPhysicalToy(), contact1, pad1.normal);
        SetCriticalPoint(GetSecondPadCriticalPoint().GetActualPhysicalToy(), end, d2);
        return null;
    }

    /// <summary>The pad's contact: the data inside the pad cylinder furthest along its direction; the kept data goes to the pad's filtered cloud.</summary>
    private bool RestPad(NVector3 center, NVector3 direction, double radius, Physical_Toys.Cloud cloud, List<PointToy> points,
        PrescribedChild filteredCloud, out NVector3 contact)
    {
        contact = NVector3.Invalid;
        List<NVector3> data = cloud != null ? GetFilteredData(center, direction, radius, cloud)
            : points.Select(p => p.Point + direction * p.GetCompensation())
                .Where(p => Math.Abs((p - center).Dot(direction)) <= SearchLength && ((p - center) - direction * (p - center).Dot(direction)).Length() <= radius).ToList();
        if (data.Count == 0)
            return false;
        CreateFilteredCloud(filteredCloud, data);
        contact = center + direction * data.Max(p => (p - center).Dot(direction));
        return true;
    }

    private static void SetCriticalPoint(PhysicalToy toy, NVector3 point, NVector3 normal)
    {
        if (toy is not PointToy pt)
            return;
        pt.Point = point;
        pt.Normal = normal;
        pt.Valid = true;
    }
}
