using GARSALIA.Core;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Metrology.MetrologyBuilding_Toys
{
    public partial class LinearDimensionFeatureToy
    {
        /// <summary>
        /// The 3D line between the two inputs: point to point, or perpendicular onto a plane input (plane to plane
        /// runs from the first plane's origin). Null without two usable inputs.
        /// </summary>
        private Line MakeDimension(HashSet<PhysicalToy> inputs, bool nominal)
        {
            if (inputs == null || inputs.Count != 2)
                return null;
            PhysicalToy a = inputs.First(), b = inputs.Last();
            NVector3 start = Anchor(a), end = Anchor(b);
            if (IsPlane(b))
                end = ((IPlanar)b).GetPlane().ProjectPointToPlane(start);
            else if (IsPlane(a))
                start = ((IPlanar)a).GetPlane().ProjectPointToPlane(end);
            return start.IsValid() && end.IsValid() ? new Line(start, end) : null;
        }

        private static bool IsPlane(PhysicalToy toy) => toy is IPlanar && toy is not IRadius && toy is not IPointReducible;

        private static NVector3 Anchor(PhysicalToy toy) => toy is IPointReducible pr ? pr.GetReduciblePoint()
            : toy is IPlanar planar ? planar.GetPlane().GetOrigin() : NVector3.Invalid;

        /// <summary>
        /// Thickness between two surface points: from the first point along its normal (or towards the second when
        /// it has none) to the second point's level. Each side is built when both of its points exist.
        /// </summary>
        private bool BuildThicknessDimension(out Line nominalLine, out Line actualLine, GeometryConstruction first, GeometryConstruction second)
        {
            nominalLine = Thickness(first.GetNominalOrComputedNominal() as PointToy, second.GetNominalOrComputedNominal() as PointToy);
            actualLine = Thickness(first.GetActualPhysicalToy() as PointToy, second.GetActualPhysicalToy() as PointToy);
            return nominalLine != null || actualLine != null;
        }

        private static Line Thickness(PointToy a, PointToy b)
        {
            if (a == null || b == null || !a.Valid || !b.Valid)
                return null;
            NVector3 delta = b.Point - a.Point;
            NVector3 n = a.Normal.IsValid() && a.Normal.Length() > 0 ? a.Normal.Normalize() : delta.Length() > 0 ? delta.Normalize() : NVector3.Invalid;
            return n.IsValid() ? new Line(a.Point, a.Point + n * delta.Dot(n)) : null;
        }

        /// <summary>
        /// Moves the ends of the 3D line by the start and end placements and offsets, reduces it to the component in
        /// the frame of reference, and hands it to that component's dimension toy when shown.
        /// </summary>
        private void ApplyLineToDimension(Line line3D, out Line componentLine, DimensionComponent component, bool nominal)
        {
            line3D.GetEndPoints(out NVector3 start, out NVector3 end);
            NVector3 along = end - start;
            start = Place(start, along, StartPointPlacement, UseStartPointOffsetOverride ? StartPointOffsetOverride : nominal ? StartPointNominalOffset : StartPointActualOffset,
                nominal ? StartNominalNormalDirection : StartActualNormalDirection, component);
            end = Place(end, -along, EndPointPlacement, UseEndPointOffsetOverride ? EndPointOffsetOverride : nominal ? EndPointNominalOffset : EndPointActualOffset,
                nominal ? EndNominalNormalDirection : EndActualNormalDirection, component);
            if (component != DimensionComponent.ThreeD)
            {
                NTransform frame = GetFrameOfReference()?.Frame ?? GetMetrologyBuilding().Converter.WorkingFrame;
                NVector3 local = frame.Inverse().MultiplyRot(end - start);
                local = new NVector3((component & (DimensionComponent.X | DimensionComponent.XY | DimensionComponent.XZ)) != 0 ? local.x : 0,
                    (component & (DimensionComponent.Y | DimensionComponent.XY | DimensionComponent.YZ)) != 0 ? local.y : 0,
                    (component & (DimensionComponent.Z | DimensionComponent.XZ | DimensionComponent.YZ)) != 0 ? local.z : 0);
                end = start + frame.MultiplyRot(local);
            }
            componentLine = new Line(start, end);
            var dimToy = GetDimension(component);
            if (dimToy == null)
                return;
            if (nominal)
                dimToy.Nominal = componentLine;
            else
            {
                dimToy.Actual = componentLine;
                dimToy.Valid = true;
            }
            dimToy.DimensionNormal = nominal ? _nominalNormal : _actualNormal;
        }

        /// <summary>
        /// Centered keeps the point; Inside moves it by the offset towards the other end, Outside away from it,
        /// along the inward shift for the component.
        /// </summary>
        private NVector3 Place(NVector3 pt, NVector3 towardsOther, DimensionPointPlacement placement, double offset, NVector3 featureNormal, DimensionComponent component)
        {
            if (placement == DimensionPointPlacement.Centered || offset == 0 || towardsOther.Length() == 0)
                return pt;
            NVector3 inward = GetInwardShiftDirectionForComponent(component, towardsOther, featureNormal);
            if (!inward.IsValid())
                return pt;
            return pt + inward * (placement == DimensionPointPlacement.Outside ? -offset : offset);
        }

        /// <summary>
        /// Normal of the plane the dimension is drawn in: square to the dimension and the first input direction not
        /// along it, else to an arbitrary axis.
        /// </summary>
        private static NVector3 DetermineNormalFromDirections(NVector3 dimDirection, List<NVector3> directions)
        {
            if (!dimDirection.IsValid() || dimDirection.Length() == 0)
                return NVector3.Invalid;
            NVector3 dim = dimDirection.Normalize();
            foreach (NVector3 dir in directions)
            {
                NVector3 n = dim.Cross(dir);
                if (n.Length() > 1e-6)
                    return n.Normalize();
            }
            return dim.Cross(DetermineArbitraryClockVector(dim)).Normalize();
        }
    }
}
