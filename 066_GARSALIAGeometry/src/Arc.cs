using GARSALIA.Core;

namespace GARSALIA.Geometry
{
    /// <summary>
    /// Part of a circle: starts on the frame X axis and sweeps <see cref="SpanDeg"/> degrees anticlockwise about Z.
    /// </summary>
    [Blur("Arc")]
    public class Arc : Circle, INominalValueProvider, IIntersectionFinder
    {
        public Arc()
        {
        }

        public Arc(Arc other) : base(other)
        {
            SpanDeg = other.SpanDeg;
        }

        protected Arc(BlurSerializer s) : base(s)
        {
            SpanDeg = s.ReadDouble();
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(SpanDeg);
        }

        /// <summary>Swept angle in degrees.</summary>
        public double SpanDeg { get; set; }

        protected override double[] GetSizeValues() => new[] { Radius, SpanDeg };

        private double SpanRad => SpanDeg * Math.PI / 180;

        /// <summary>The span in degrees, for general tolerance look-up.</summary>
        public double? GetNominalValue() => SpanDeg;

        /// <summary>
        /// First point where the ray from <paramref name="origin"/> along <paramref name="direction"/>, taken in the
        /// arc plane, meets the arc (or, failing that, the rest of its circle).
        /// </summary>
        public bool FindIntersectingPoint(NVector3 origin, NVector3 direction, ref NVector3 point)
        {
            NTransform inv = !Frame;
            NVector3 o = inv * origin, d = inv.MultiplyRot(direction);
            double a = d.x * d.x + d.y * d.y, b = 2 * (o.x * d.x + o.y * d.y), c = o.x * o.x + o.y * o.y - Radius * Radius;
            double disc = b * b - 4 * a * c;
            if (a == 0 || disc < 0)
                return false;
            var hits = new[] { (-b - Math.Sqrt(disc)) / (2 * a), (-b + Math.Sqrt(disc)) / (2 * a) }
                .Where(t => t >= 0).Select(t => new NVector3(o.x + d.x * t, o.y + d.y * t, 0)).ToList();
            if (hits.Count == 0)
                return false;
            NVector3 hit = hits.FirstOrDefault(h => ProjectPointBounded(ToWorld(h)) != null, hits[0]);
            point = ToWorld(hit);
            return true;
        }

        /// <summary>Same points, swept the other way: starts at the old end and turns about -Z.</summary>
        public void ReverseArcDirection()
        {
            NVector3 end = DirToWorld(new NVector3(Math.Cos(SpanRad), Math.Sin(SpanRad), 0));
            NVector3 z = GetAxis().Negate();
            Frame.SetRotationZAxisXAxis(z, end);
        }

        /// <summary>The other part of the circle: starts at the old end and sweeps 360 - span the same way.</summary>
        public void ReverseAngle()
        {
            NVector3 end = DirToWorld(new NVector3(Math.Cos(SpanRad), Math.Sin(SpanRad), 0));
            Frame.SetRotationZAxisXAxis(GetAxis(), end);
            SpanDeg = 360 - SpanDeg;
        }

        /// <summary>Unit vectors from the centre to the start and to the end of the arc.</summary>
        public void GetSpanVectors(ref NVector3 start, ref NVector3 end)
        {
            start = Frame.GetXAxis();
            end = DirToWorld(new NVector3(Math.Cos(SpanRad), Math.Sin(SpanRad), 0));
        }

        /// <summary>Nearest point on the arc, snapped to the nearer end when the projection falls outside the span.</summary>
        public PointAndNormal ProjectPointBoundedSnapToEnds(NVector3 pt)
        {
            NVector3 q = ToLocal(pt);
            double a = Math.Atan2(q.y, q.x);
            if (a < 0)
                a += 2 * Math.PI;
            if (a > SpanRad)
            {
                // Outside the span: the nearer end along the circle.
                double toEnd = a - SpanRad, toStart = 2 * Math.PI - a;
                a = toEnd < toStart ? SpanRad : 0;
            }
            return ResultAtAngle(a);
        }

        /// <summary>Projection onto the arc; null outside its span.</summary>
        public override PointAndNormal ProjectPointBounded(NVector3 measuredPt)
        {
            NVector3 q = ToLocal(measuredPt);
            double a = Math.Atan2(q.y, q.x);
            if (a < 0)
                a += 2 * Math.PI;
            return a <= SpanRad ? ResultAtAngle(a) : null;
        }

        /// <summary>
        /// Angle swept by the arc seen in each coordinate plane of <paramref name="frameOfRef"/>:
        /// rX in its YZ plane, rY in ZX and rZ in XY.
        /// </summary>
        public NProjectedAngles GetProjectedAngles(NTransform frameOfRef, bool inRadians)
        {
            NTransform inv = !frameOfRef;
            NVector3 c = inv * GetOrigin();
            NVector3 s = inv * GetPointAtAngle(0) - c, e = inv * GetPointAtAngle(SpanRad) - c;
            double f = inRadians ? 1 : 180 / Math.PI;
            static double Sweep(double a1, double a2, double b1, double b2) => Math.Atan2(a1 * b2 - a2 * b1, a1 * b1 + a2 * b2);
            return new NProjectedAngles
            {
                rX = Sweep(s.y, s.z, e.y, e.z) * f,
                rY = Sweep(s.z, s.x, e.z, e.x) * f,
                rZ = Sweep(s.x, s.y, e.x, e.y) * f
            };
        }

        public override void SetWithRandomData()
        {
            base.SetWithRandomData();
            SpanDeg = Rand(10, 350);
        }
    }
}
