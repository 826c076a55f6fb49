using GARSALIA.Core;

namespace GARSALIA.Geometry
{
    /// <summary>
    /// Builds lines from intersections, projections and perpendiculars of geometry. Each method reports, with a reason, when there is no line.
    /// </summary>
    public static class LineFactory
    {
        private const double Tolerance = 1e-12;

        /// <summary>
        /// Shortest link (mutual perpendicular) between two unbounded lines, starting on <paramref name="l1"/>.
        /// For parallel lines it returns false but still gives the perpendicular from the start of <paramref name="l1"/>.
        /// </summary>
        public static bool MakeLine(Line l1, Line l2, out Line line, out string msg)
        {
            msg = null;
            NVector3 d1 = l1.GetDirection().Normalize(), d2 = l2.GetDirection().Normalize(), w = l1.GetOrigin() - l2.GetOrigin();
            double b = d1.Dot(d2), denom = 1 - b * b;
            if (denom < Tolerance)
            {
                line = Between(l1.GetOrigin(), l2.ProjectPointToLine(l1.GetOrigin()), d1.Cross(w).Cross(d1));
                msg = "Lines are parallel";
                return false;
            }
            double dw1 = d1.Dot(w), dw2 = d2.Dot(w);
            double t1 = (b * dw2 - dw1) / denom, t2 = (dw2 - b * dw1) / denom;
            line = Between(l1.GetOrigin() + d1 * t1, l2.GetOrigin() + d2 * t2, d1.Cross(d2));
            return true;
        }

        /// <summary>The line projected onto the plane (taken as unbounded).</summary>
        public static bool MakeLine(Line source, Plane plane, out Line line, out string msg)
        {
            line = null;
            msg = null;
            source.GetEndPoints(out NVector3 a, out NVector3 b);
            NVector3 pa = plane.ProjectPointToPlane(a), pb = plane.ProjectPointToPlane(b);
            if (pa.SquaredDistance(pb) < Tolerance)
            {
                msg = "Line is perpendicular to the plane";
                return false;
            }
            line = new Line(pa, pb);
            return true;
        }

        /// <summary>
        /// Line where two planes meet, spanning the projections of their origins and bounding points.
        /// </summary>
        public static bool MakeLine(BoundedPlane p1, BoundedPlane p2, out Line line, out string msg)
        {
            line = null;
            msg = null;
            p1.GetCoefficients(out NVector3 n1, out double d1);
            p2.GetCoefficients(out NVector3 n2, out double d2);
            NVector3 u = n1.Cross(n2);
            double c = n1.Dot(n2), det = 1 - c * c;
            if (det < Tolerance)
            {
                msg = "Planes are parallel";
                return false;
            }
            NVector3 p = n1 * ((-d1 + d2 * c) / det) + n2 * ((-d2 + d1 * c) / det);
            line = new Line();
            line.Frame.SetOriginAndZAxis(p, u.Normalize());
            var extent = new List<NVector3> { p1.GetOrigin(), p2.GetOrigin() };
            extent.AddRange(p1.GetBoundingPointsInWorld() ?? new List<NVector3>());
            extent.AddRange(p2.GetBoundingPointsInWorld() ?? new List<NVector3>());
            line.AdjustEndsToMatchExtrema(extent, true);
            return true;
        }

        /// <summary>
        /// Perpendicular from the point to the unbounded line; from the point to the line when <paramref name="fromPoint"/> is set, else the other way.
        /// </summary>
        public static bool MakeLine(NVector3 point, Line target, out Line line, out string msg, bool fromPoint)
        {
            return Perpendicular(point, target.ProjectPointToLine(point), fromPoint, out line, out msg);
        }

        /// <summary>
        /// Perpendicular from the point to the unbounded plane; from the point to the plane when <paramref name="fromPoint"/> is set, else the other way.
        /// </summary>
        public static bool MakeLine(NVector3 point, Plane plane, out Line line, out string msg, bool fromPoint)
        {
            return Perpendicular(point, plane.ProjectPointToPlane(point), fromPoint, out line, out msg);
        }

        /// <summary>The line moved sideways (same direction and length) so that it passes through the point.</summary>
        public static bool MakeLineParallelThroughPoint(Line source, NVector3 point, out Line line, out string msg)
        {
            line = null;
            msg = null;
            if (!point.IsValid() || !source.GetOrigin().IsValid() || source.Length <= 0)
            {
                msg = "Invalid point or line";
                return false;
            }
            line = new Line(source);
            line.Frame.SetTranslation(source.GetOrigin() + (point - source.ProjectPointToLine(point)));
            return true;
        }

        /// <summary>
        /// Bisector of two lines: through the middle of their shortest link (their crossing when they meet), along the
        /// bisector of the acute angle between them, spanning the projections of their end points. Null when a line has no length.
        /// </summary>
        public static Line MakeLineBetweenLines(Line l1, Line l2, out string msg)
        {
            msg = null;
            if (l1.Length <= 0 || l2.Length <= 0)
            {
                msg = "Lines have no length";
                return null;
            }
            NVector3 d1 = l1.GetDirection().Normalize(), d2 = l2.GetDirection().Normalize();
            if (d1.Dot(d2) < 0)
                d2 = d2 * -1;
            MakeLine(l1, l2, out Line link, out _);
            var bisector = new Line();
            bisector.Frame.SetOriginAndZAxis(link.GetMidPoint(), (d1 + d2).Normalize());
            l1.GetEndPoints(out NVector3 a1, out NVector3 b1);
            l2.GetEndPoints(out NVector3 a2, out NVector3 b2);
            bisector.AdjustEndsToMatchExtrema(new[] { a1, b1, a2, b2 }, true);
            return bisector;
        }

        private static bool Perpendicular(NVector3 point, NVector3 foot, bool fromPoint, out Line line, out string msg)
        {
            line = null;
            msg = null;
            if (!point.IsValid() || !foot.IsValid() || point.SquaredDistance(foot) < Tolerance)
            {
                msg = "Point lies on the target";
                return false;
            }
            line = fromPoint ? new Line(point, foot) : new Line(foot, point);
            return true;
        }

        /// <summary>Segment from <paramref name="a"/> to <paramref name="b"/>; when they coincide, a zero-length line along <paramref name="fallbackAxis"/>.</summary>
        private static Line Between(NVector3 a, NVector3 b, NVector3 fallbackAxis)
        {
            if (a.SquaredDistance(b) >= Tolerance || fallbackAxis.LengthSquared() < Tolerance)
                return new Line(a, b);
            var line = new Line();
            line.Frame.SetOriginAndZAxis(a, fallbackAxis.Normalize());
            return line;
        }
    }
}
