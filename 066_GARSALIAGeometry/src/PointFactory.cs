using GARSALIA.Core;

namespace GARSALIA.Geometry
{
    /// <summary>
    /// Builds points from intersections and projections of geometry. Each method returns false, with a reason, when there is no point.
    /// </summary>
    public static class PointFactory
    {
        private const double ParallelTolerance = 1e-12;

        /// <summary>Point where three planes meet.</summary>
        public static bool TryToMakePoint(Plane p1, Plane p2, Plane p3, ref NVector3 pt, ref string msg)
        {
            p1.GetCoefficients(out NVector3 n1, out double d1);
            p2.GetCoefficients(out NVector3 n2, out double d2);
            p3.GetCoefficients(out NVector3 n3, out double d3);
            NVector3 c23 = n2.Cross(n3), c31 = n3.Cross(n1), c12 = n1.Cross(n2);
            double det = n1.Dot(c23);
            if (Math.Abs(det) < ParallelTolerance)
            {
                msg = "Planes do not meet in a single point";
                return false;
            }
            pt = (c23 * d1 + c31 * d2 + c12 * d3) / -det;
            return true;
        }

        /// <summary>Point where three bounded planes (taken as unbounded) meet.</summary>
        public static bool TryToMakePoint(BoundedPlane p1, BoundedPlane p2, BoundedPlane p3, out NVector3 pt, out string msg)
        {
            pt = NVector3.Invalid;
            msg = null;
            return TryToMakePoint(p1, p2, p3, ref pt, ref msg);
        }

        /// <summary>Point where the (unbounded) line meets the plane, and the cosine of the angle between line and normal.</summary>
        public static bool TryToMakePoint(Line line, Plane plane, out NVector3 pt, out string msg, out double cosAngleBetween)
        {
            pt = NVector3.Invalid;
            msg = null;
            NVector3 d = line.GetDirection().Normalize(), n = plane.GetAxis().Normalize();
            cosAngleBetween = d.Dot(n);
            if (Math.Abs(cosAngleBetween) < ParallelTolerance)
            {
                msg = "Line is parallel to the plane";
                return false;
            }
            pt = line.GetOrigin() + d * (n.Dot(plane.GetOrigin() - line.GetOrigin()) / cosAngleBetween);
            return true;
        }

        /// <summary>Point where the (unbounded) line meets the bounded plane (taken as unbounded).</summary>
        public static bool TryToMakePoint(Line line, BoundedPlane plane, ref NVector3 pt, ref string msg, ref double cosAngleBetween)
        {
            return TryToMakePoint(line, plane, out pt, out msg, out cosAngleBetween);
        }

        /// <summary>Projection of a point onto the (unbounded) line.</summary>
        public static bool TryToMakePoint(NVector3 point, Line line, ref NVector3 projPt, ref string msg)
        {
            if (!point.IsValid() || !line.GetOrigin().IsValid() || !line.GetAxis().IsValid())
            {
                msg = "Invalid point or line";
                return false;
            }
            projPt = line.ProjectPointToLine(point);
            return true;
        }

        /// <summary>Midpoint of the shortest link between two (unbounded) lines.</summary>
        public static bool TryToMakePoint(Line l1, Line l2, ref NVector3 pt, ref string msg)
        {
            NVector3 d1 = l1.GetDirection().Normalize(), d2 = l2.GetDirection().Normalize(), w = l1.GetOrigin() - l2.GetOrigin();
            double b = d1.Dot(d2), denom = 1 - b * b;
            if (denom < ParallelTolerance)
            {
                msg = "Lines are parallel";
                return false;
            }
            double dw1 = d1.Dot(w), dw2 = d2.Dot(w);
            double t1 = (b * dw2 - dw1) / denom, t2 = (dw2 - b * dw1) / denom;
            pt = (l1.GetOrigin() + d1 * t1 + l2.GetOrigin() + d2 * t2) / 2;
            return true;
        }

        /// <summary>Where the line, projected into the circle plane, crosses the circle.</summary>
        public static bool TryToMakePoints(Line line, Circle circle, out NVector3 pt1, out NVector3 pt2, out string reason)
        {
            NTransform inv = !circle.Frame;
            NVector3 o = inv * line.GetOrigin(), e = inv * (line.GetOrigin() + line.GetDirection());
            return CrossCircle2D(circle, o, e - o, out pt1, out pt2, out reason);
        }

        /// <summary>Where the plane cuts the circle.</summary>
        public static bool TryToMakePoints(Plane plane, Circle circle, out NVector3 pt1, out NVector3 pt2, out string reason)
        {
            plane.GetCoefficientsInFrame(circle.Frame, out NVector3 n, out double d);
            double len2 = n.x * n.x + n.y * n.y;
            if (len2 < ParallelTolerance)
            {
                pt1 = pt2 = NVector3.Invalid;
                reason = "Plane is parallel to the circle";
                return false;
            }
            NVector3 foot = new NVector3(n.x, n.y, 0) * (-d / len2);
            return CrossCircle2D(circle, foot, new NVector3(-n.y, n.x, 0), out pt1, out pt2, out reason);
        }

        /// <summary>Where the (unbounded) line pierces the cylinder wall.</summary>
        public static bool TryToMakePoints(Line line, Cylinder cylinder, out NVector3 pt1, out NVector3 pt2, out string reason)
        {
            return CrossQuadric(line, cylinder.Frame, 0, cylinder.Radius, out pt1, out pt2, out reason);
        }

        /// <summary>Where the (unbounded) line pierces the cone surface (on the opening side of the vertex).</summary>
        public static bool TryToMakePoints(Line line, Cone cone, out NVector3 pt1, out NVector3 pt2, out string reason)
        {
            double k = Math.Tan(cone.IncludedAngle * Math.PI / 360);
            return CrossQuadric(line, cone.Frame, k * k, 0, out pt1, out pt2, out reason);
        }

        /// <summary>Point where the infinite line through two points meets the plane n·p + w = 0; NaN when parallel.</summary>
        public static NVector3 GetLinePlaneIntersection(NVector3 a, NVector3 b, NVector4 plane)
        {
            var n = new NVector3(plane.x, plane.y, plane.z);
            double denom = n.Dot(b - a);
            if (Math.Abs(denom) < ParallelTolerance)
                return NVector3.Invalid;
            return a + (b - a) * ((-plane.w - n.Dot(a)) / denom);
        }

        /// <summary>Crossing of the frame-local 2D line (z ignored) with the circle.</summary>
        private static bool CrossCircle2D(Circle circle, NVector3 o, NVector3 d, out NVector3 pt1, out NVector3 pt2, out string reason)
        {
            pt1 = pt2 = NVector3.Invalid;
            reason = null;
            double a = d.x * d.x + d.y * d.y, b = 2 * (o.x * d.x + o.y * d.y), c = o.x * o.x + o.y * o.y - circle.Radius * circle.Radius;
            if (!SolveQuadratic(a, b, c, out double t1, out double t2))
            {
                reason = a < ParallelTolerance ? "Line is perpendicular to the circle plane" : "Line does not cross the circle";
                return false;
            }
            pt1 = circle.Frame * new NVector3(o.x + d.x * t1, o.y + d.y * t1, 0);
            pt2 = circle.Frame * new NVector3(o.x + d.x * t2, o.y + d.y * t2, 0);
            return true;
        }

        /// <summary>Crossing of a line with x² + y² = k z² + r² in the frame (k = 0: cylinder; r = 0: cone, z ≥ 0 kept).</summary>
        private static bool CrossQuadric(Line line, NTransform frame, double k, double r, out NVector3 pt1, out NVector3 pt2, out string reason)
        {
            pt1 = pt2 = NVector3.Invalid;
            reason = null;
            NTransform inv = !frame;
            NVector3 o = inv * line.GetOrigin(), d = inv * (line.GetOrigin() + line.GetDirection()) - o;
            double a = d.x * d.x + d.y * d.y - k * d.z * d.z;
            double b = 2 * (o.x * d.x + o.y * d.y - k * o.z * d.z);
            double c = o.x * o.x + o.y * o.y - k * o.z * o.z - r * r;
            var hits = new List<NVector3>();
            if (SolveQuadratic(a, b, c, out double t1, out double t2))
            {
                foreach (double t in new[] { t1, t2 })
                {
                    NVector3 p = o + d * t;
                    if (k == 0 || p.z >= 0)
                        hits.Add(frame * p);
                }
            }
            if (hits.Count == 0)
            {
                reason = "Line does not cross the surface";
                return false;
            }
            pt1 = hits[0];
            pt2 = hits[^1];
            return true;
        }

        /// <summary>Real roots of a t² + b t + c = 0 (t1 ≤ t2); false when there are none or a is zero.</summary>
        private static bool SolveQuadratic(double a, double b, double c, out double t1, out double t2)
        {
            t1 = t2 = double.NaN;
            double disc = b * b - 4 * a * c;
            if (Math.Abs(a) < ParallelTolerance || disc < 0)
                return false;
            double sq = Math.Sqrt(disc);
            t1 = (-b - Math.Sign(a) * sq) / (2 * a);
            t2 = (-b + Math.Sign(a) * sq) / (2 * a);
            return true;
        }
    }
}
