using GARSALIA.Core;
using GARSALIA.Data.Metrology.Dimensions;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Metrology.MetrologyBuilding_Toys
{
    public partial class AngularDimensionFeatureToy
    {
        /// <summary>The angle between the first two inputs, on the side the quadrant picks; null when it cannot be built.</summary>
        private DimensionArc MakeDimension(List<PhysicalToy> inputs, byte quadrant)
        {
            if (inputs.Count < 2)
                return null;
            _secondaryInputIsPlanar = inputs[1] is IPlanar && inputs[1] is not IRay;
            return AngleDimensionToytoToy(inputs[0], inputs[1], quadrant);
        }

        private DimensionArc AngleDimensionRayToRay(GeometryBase geo0, IRay ray0, GeometryBase geo1, IRay ray1, uint quadrant, bool reverse0, bool reverse1)
        {
            Ray r0 = ray0.GetRay(), r1 = ray1.GetRay();
            NVector3 d0 = reverse0 ? -r0.normal.Normalize() : r0.normal.Normalize();
            NVector3 d1 = reverse1 ? -r1.normal.Normalize() : r1.normal.Normalize();
            _primaryDirection = d0;
            _secondaryDirection = d1;
            // The centre is the middle of the shortest segment between the two lines.
            NVector3 w = r0.startPoint - r1.startPoint;
            double b = d0.Dot(d1), den = 1 - b * b;
            if (den < 1e-12)
                return null;
            double t0 = (b * d1.Dot(w) - d0.Dot(w)) / den, t1 = (d1.Dot(w) - b * d0.Dot(w)) / den;
            NVector3 center = ((r0.startPoint + d0 * t0) + (r1.startPoint + d1 * t1)) * 0.5;
            return MakeArc(center, new ExtensionLine(r0.startPoint, d0, geo0), new ExtensionLine(r1.startPoint, d1, geo1), quadrant, geo0, geo1);
        }

        private DimensionArc AngleDimensionRayToPlane(GeometryBase rayGeo, IRay ray, GeometryBase planeGeo, IPlanar planar, uint quadrant)
        {
            Ray r = ray.GetRay();
            Plane plane = planar.GetPlane();
            NVector3 d = r.normal.Normalize(), n = plane.GetAxis().Normalize();
            _primaryDirection = d;
            _secondaryDirection = n;
            // The plane side runs along the ray's shadow in the plane; a ray square to the plane takes any in-plane direction.
            NVector3 inPlane = d - n * d.Dot(n);
            inPlane = inPlane.Length() > 1e-9 ? inPlane.Normalize() : n.Cross(LinearDimensionFeatureToy.DetermineArbitraryClockVector(n)).Normalize();
            double dn = d.Dot(n);
            NVector3 center = Math.Abs(dn) > 1e-12 ? r.startPoint + d * ((plane.GetOrigin() - r.startPoint).Dot(n) / dn) : plane.ProjectPointToPlane(r.startPoint);
            return MakeArc(center, new ExtensionLine(r.startPoint, d, rayGeo), new ExtensionLine(plane.ProjectPointToPlane(r.startPoint), inPlane, planeGeo), quadrant, rayGeo, planeGeo);
        }

        private DimensionArc AngleDimensionPlaneToPlane(GeometryBase geo0, Plane plane0, GeometryBase geo1, Plane plane1, uint quadrant)
        {
            NVector3 n0 = plane0.GetAxis().Normalize(), n1 = plane1.GetAxis().Normalize(), o0 = plane0.GetOrigin();
            double c = n0.Dot(n1), den = 1 - c * c;
            if (den < 1e-12)
                return null;
            // The centre is the point of the planes' common line nearest the first plane's origin.
            double beta = (plane1.GetOrigin() - o0).Dot(n1) / den;
            NVector3 center = o0 + n0 * (-c * beta) + n1 * beta;
            NVector3 line = n0.Cross(n1).Normalize();
            return MakeArc(center, new ExtensionLine(o0, line.Cross(n0).Normalize(), geo0),
                new ExtensionLine(plane1.ProjectPointToPlane(center), line.Cross(n1).Normalize(), geo1), quadrant, geo0, geo1);
        }

        /// <summary>
        /// Applies the quadrant to the extension lines, then sweeps from line A's direction to line B's about the
        /// centre, at the distance of the farther input origin.
        /// </summary>
        private DimensionArc MakeArc(NVector3 center, ExtensionLine extA, ExtensionLine extB, uint quadrant, GeometryBase geo0, GeometryBase geo1)
        {
            ApplyArcQuadrantToExtensionLines(quadrant, extA, extB);
            NVector3 a = extA.Direction.Normalize(), b = extB.Direction.Normalize();
            NVector3 z = a.Cross(b);
            if (!center.IsValid() || z.Length() < 1e-9)
                return null;
            double radius = Math.Max(geo0?.GetOrigin().Distance(center) ?? 0, geo1?.GetOrigin().Distance(center) ?? 0);
            var arc = new Arc
            {
                Radius = radius > 1e-9 ? radius : 1,
                SpanDeg = Math.Acos(Math.Clamp(a.Dot(b), -1, 1)) * 180 / Math.PI
            };
            arc.Frame = new NTransform(center, z.Normalize(), a);
            return new DimensionArc(arc, extA, extB);
        }
    }
}
