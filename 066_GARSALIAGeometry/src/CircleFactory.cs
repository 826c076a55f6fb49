using GARSALIA.Core;

namespace GARSALIA.Geometry
{
    /// <summary>
    /// Builds circles from points and from intersections of geometry. Each method returns false, with a reason, when there is no circle.
    /// </summary>
    public static class CircleFactory
    {
        private const double Tolerance = 1e-12;

        /// <summary>Circle through three points.</summary>
        public static bool MakeCircle(NVector3 p1, NVector3 p2, NVector3 p3, out Circle circle, out string msg)
        {
            circle = null;
            msg = null;
            NVector3 a = p2 - p1, b = p3 - p1, n = a.Cross(b);
            double n2 = n.LengthSquared();
            if (n2 < Tolerance)
            {
                msg = "Points are collinear";
                return false;
            }
            NVector3 center = p1 + (n.Cross(a) * b.LengthSquared() + b.Cross(n) * a.LengthSquared()) / (2 * n2);
            circle = MakeAt(center, n, center.Distance(p1));
            return true;
        }

        /// <summary>Circle where the plane cuts the cylinder: at the axis crossing, normal to the axis.</summary>
        public static bool MakeCircle(Plane plane, Cylinder cylinder, out Circle circle, out string msg)
        {
            circle = null;
            if (!AxisCrossing(plane, cylinder.Frame, out NVector3 center, out msg))
                return false;
            circle = MakeAt(center, cylinder.GetAxis(), cylinder.Radius);
            return true;
        }

        /// <summary>Circle where the plane cuts the sphere.</summary>
        public static bool MakeCircle(Sphere sphere, Plane plane, out Circle circle, out string msg)
        {
            circle = null;
            msg = null;
            NVector3 center = plane.ProjectPointToPlane(sphere.GetOrigin());
            double dist = center.Distance(sphere.GetOrigin());
            if (dist >= sphere.Radius)
            {
                msg = "Plane does not cut the sphere";
                return false;
            }
            circle = MakeAt(center, plane.GetAxis(), Math.Sqrt(sphere.Radius * sphere.Radius - dist * dist));
            return true;
        }

        /// <summary>Circle where the plane cuts the cone: at the axis crossing, normal to the axis.</summary>
        public static bool MakeCircle(Plane plane, Cone cone, out Circle circle, out string msg)
        {
            circle = null;
            if (!AxisCrossing(plane, cone.Frame, out NVector3 center, out msg))
                return false;
            double z = (!cone.Frame * center).z;
            if (z <= 0)
            {
                msg = "Plane does not cut the cone";
                return false;
            }
            circle = MakeAt(center, cone.GetAxis(), cone.GetRadiusAtDistanceFromVertex(z));
            return true;
        }

        /// <summary>Circle where the cone meets the cylinder (axes taken as shared: the cone's).</summary>
        public static bool MakeCircle(Cone cone, Cylinder cylinder, out Circle circle, out string msg)
        {
            bool ok = MakeCircleAtRadiusOnCone(cone, cylinder.Radius, out circle);
            msg = ok ? null : "Cone does not meet the cylinder";
            return ok;
        }

        /// <summary>Circle where two cones meet (axes taken as shared: the first cone's), the one nearest the first vertex.</summary>
        public static bool MakeCircle(Cone cone1, Cone cone2, out Circle circle, out string msg)
        {
            circle = null;
            msg = "Cones do not meet";
            double k1 = Math.Tan(cone1.IncludedAngle * Math.PI / 360), k2 = Math.Tan(cone2.IncludedAngle * Math.PI / 360);
            double s = (!cone1.Frame * cone2.GetOrigin()).z;
            bool sameWay = cone1.GetAxis().Dot(cone2.GetAxis()) > 0;
            // Radius along cone1 at z is k1 z; along cone2 it is k2 (z - s), or k2 (s - z) when it opens the other way.
            double zz = sameWay ? (k1 != k2 ? -k2 * s / (k1 - k2) : double.NaN) : k2 * s / (k1 + k2);
            if (!(zz > 0) || (sameWay ? zz < s : zz > s))
                return false;
            circle = MakeAt(cone1.Frame * new NVector3(0, 0, zz), cone1.GetAxis(), k1 * zz);
            msg = null;
            return true;
        }

        /// <summary>Circle of the probe sphere (centre <paramref name="point"/>, radius <paramref name="probeRadius"/>) where it cuts the plane.</summary>
        public static bool MakeCircle(Plane plane, NVector3 point, double probeRadius, out Circle circle, out string msg)
        {
            var probe = new Sphere(point, probeRadius);
            return MakeCircle(probe, plane, out circle, out msg);
        }

        /// <summary>Circle on the cone where its radius equals <paramref name="radius"/>.</summary>
        public static bool MakeCircleAtRadiusOnCone(Cone cone, double radius, out Circle circle)
        {
            circle = null;
            double k = Math.Tan(cone.IncludedAngle * Math.PI / 360);
            if (k <= 0 || radius <= 0)
                return false;
            circle = MakeAt(cone.Frame * new NVector3(0, 0, radius / k), cone.GetAxis(), radius);
            return true;
        }

        /// <summary>
        /// Circle of the given radius touching both lines, in the chosen quadrant between them (I: between both
        /// directions, II: between -first and second, III: between both reversed, IV: between first and -second).
        /// Lies in <paramref name="plane"/> when given, else in the plane of the lines. Returns null on success, else the reason.
        /// </summary>
        public static string MakeCircleWithRadiusGivenTangentLines(double radius, Line l1, Line l2, out Circle circle, Quadrant quadrant, Plane plane = null)
        {
            circle = null;
            NVector3 n = plane?.GetAxis().Normalize() ?? l1.GetDirection().Cross(l2.GetDirection()).Normalize();
            if (!n.IsValid() || n.IsZero())
                return "Lines are parallel";
            Line Flat(Line l)
            {
                if (plane == null)
                    return l;
                l.GetEndPoints(out NVector3 a, out NVector3 b);
                return new Line(plane.ProjectPointToPlane(a), plane.ProjectPointToPlane(b));
            }
            Line f1 = Flat(l1), f2 = Flat(l2);
            NVector3 apex = default;
            string msg = null;
            if (!PointFactory.TryToMakePoint(f1, f2, ref apex, ref msg))
                return msg;
            NVector3 u = f1.GetDirection().Normalize(), v = f2.GetDirection().Normalize();
            if (quadrant == Quadrant.II || quadrant == Quadrant.III)
                u = u.Negate();
            if (quadrant == Quadrant.III || quadrant == Quadrant.IV)
                v = v.Negate();
            double half = Math.Acos(Math.Clamp(u.Dot(v), -1, 1)) / 2;
            if (half < Tolerance)
                return "Lines are parallel";
            NVector3 bis = (u + v).Normalize();
            circle = MakeAt(apex + bis * (radius / Math.Sin(half)), n, radius);
            return null;
        }

        private static Circle MakeAt(NVector3 center, NVector3 normal, double radius)
        {
            var c = new Circle();
            c.Set(center, normal, radius);
            return c;
        }

        /// <summary>Point where the Z axis of <paramref name="frame"/> crosses the plane.</summary>
        private static bool AxisCrossing(Plane plane, NTransform frame, out NVector3 point, out string msg)
        {
            var axis = new Line(frame.GetTranslation(), frame.GetTranslation() + frame.GetZAxis());
            return PointFactory.TryToMakePoint(axis, plane, out point, out msg, out _);
        }
    }
}
