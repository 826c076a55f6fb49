using GARSALIA.Core;

namespace GARSALIA.Geometry
{
    /// <summary>
    /// Builds planes from pairs of geometry. Each method returns false, with a reason, when there is no plane.
    /// </summary>
    public static class PlaneFactory
    {
        private const double Tolerance = 1e-12;

        /// <summary>Largest angle, degrees, between two cone axes still taken as one common axis.</summary>
        private const double ConeAxisToleranceDeg = 1;

        private const int CircleBoundaryPoints = 36;

        /// <summary>
        /// Bisector of two planes: the points at equal signed distance from both (normal along n1 - n2), or with
        /// <paramref name="opposite"/> the other bisector (normal along n1 + n2). Parallel planes have only the mid plane.
        /// Bounded by the hull of both planes' bounding points.
        /// </summary>
        public static bool MakePlane(BoundedPlane p1, BoundedPlane p2, bool opposite, out BoundedPlane plane, out string msg)
        {
            plane = null;
            msg = null;
            p1.GetCoefficients(out NVector3 n1, out double d1);
            p2.GetCoefficients(out NVector3 n2, out double d2);
            double sign = opposite ? 1 : -1;
            NVector3 n = n1 + n2 * sign;
            double d = d1 + d2 * sign;
            if (n.LengthSquared() < Tolerance)
            {
                n = n1 - n2 * sign;
                d = d1 - d2 * sign;
            }
            double len = n.Length();
            if (len * len < Tolerance || !n.IsValid())
            {
                msg = "Planes do not have a bisector";
                return false;
            }
            n = n / len;
            d /= len;
            NVector3 mid = (p1.GetOrigin() + p2.GetOrigin()) / 2;
            plane = new BoundedPlane(new Plane(new NTransform(mid - n * (n.Dot(mid) + d), n)));
            var bounds = (p1.GetBoundingPointsInWorld() ?? new List<NVector3>()).Concat(p2.GetBoundingPointsInWorld() ?? new List<NVector3>()).ToList();
            if (bounds.Count >= 3)
                plane.SetBoundingPoints(bounds, true);
            return true;
        }

        /// <summary>
        /// Plane of the circle where two cones on a common axis cross, normal to the axis and bounded by that circle.
        /// The axis of <paramref name="c1"/> is used; the cones must share its direction.
        /// </summary>
        public static bool MakePlane(Cone c1, Cone c2, out BoundedPlane plane, out string msg)
        {
            plane = null;
            msg = null;
            NVector3 u = c1.GetAxis().Normalize(), v1 = c1.GetOrigin();
            double cos = u.Dot(c2.GetAxis().Normalize());
            if (Math.Abs(cos) < Math.Cos(ConeAxisToleranceDeg * Math.PI / 180))
            {
                msg = "Cones do not share an axis";
                return false;
            }
            double s = Math.Sign(cos), t2 = (c2.GetOrigin() - v1).Dot(u);
            double tan1 = Math.Tan(c1.IncludedAngle * Math.PI / 360), tan2 = Math.Tan(c2.IncludedAngle * Math.PI / 360);
            double denom = tan1 - s * tan2;
            double t = Math.Abs(denom) < Tolerance ? double.NaN : -s * t2 * tan2 / denom;
            if (double.IsNaN(t) || t < 0 || s * (t - t2) < 0)
            {
                msg = "Cones do not cross";
                return false;
            }
            double r = t * tan1;
            plane = new BoundedPlane(new Plane(new NTransform(v1 + u * t, u)))
            {
                BoundingXYSetsInPlaneFrame = new List<List<NVector3>>
                {
                    Enumerable.Range(0, CircleBoundaryPoints).Select(i => 2 * Math.PI * i / CircleBoundaryPoints)
                        .Select(a => new NVector3(r * Math.Cos(a), r * Math.Sin(a), 0)).ToList()
                }
            };
            return true;
        }
    }
}
