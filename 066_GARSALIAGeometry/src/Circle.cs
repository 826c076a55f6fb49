using GARSALIA.Core;

namespace GARSALIA.Geometry
{
    /// <summary>
    /// Circle centred on the frame origin, in the frame XY plane (Z is the normal).
    /// </summary>
    [Blur("Circle")]
    public class Circle : GeometryBase, IRadius, IPointReducible, IDirection, IPlanar, ISimulateMeasurements, IInwardNormal
    {
        public Circle()
        {
        }

        public Circle(Circle other)
        {
            Set(other);
        }

        protected Circle(BlurSerializer s) : base(s)
        {
            Radius = s.ReadDouble();
            InwardPositiveNormals = s.ReadBool();
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(Radius);
            s.Write(InwardPositiveNormals);
        }

        public double Radius { get; set; }

        /// <summary>Projection normals point to the centre instead of away from it.</summary>
        public bool InwardPositiveNormals { get; set; }

        public override OffsetHandling OffsetCompensationMethod => OffsetHandling.Radial;

        public void Set(Circle other)
        {
            Frame = new NTransform(other.Frame);
            Radius = other.Radius;
            InwardPositiveNormals = other.InwardPositiveNormals;
        }

        public void Set(NVector3 center, NVector3 normal, double radius)
        {
            Frame.SetOriginAndZAxis(center, normal.Normalize());
            Radius = radius;
        }

        public override void ScaleLength(double s) => Radius *= s;

        public override void ScaleAngle(double s)
        {
        }

        public override double? GetSize() => 2 * Radius;

        protected override double[] GetSizeValues() => new[] { Radius };

        public NVector3 GetReduciblePoint() => GetOrigin();

        public NVector3 GetDirection() => GetAxis();

        public void ReverseDirection() => FlipZAxisWhilePreservingXAxis();

        public Plane GetPlane() => new Plane(Frame);

        public void ReverseNormalDirection() => FlipZAxisWhilePreservingXAxis();

        /// <summary>Point on the circle at an angle (radians) from frame X about Z.</summary>
        public NVector3 GetPointAtAngle(double angle) => ToWorld(new NVector3(Radius * Math.Cos(angle), Radius * Math.Sin(angle), 0));

        /// <summary>Nearest point on the circle and its radial normal; null for a point on the axis.</summary>
        public override PointAndNormal ProjectPoint(NVector3 measuredPt, NVector3f measuredDirPartToInst = null)
        {
            NVector3 q = ToLocal(measuredPt);
            double r = Math.Sqrt(q.x * q.x + q.y * q.y);
            if (r == 0)
                return null;
            return ResultAtAngle(Math.Atan2(q.y, q.x));
        }

        protected PointAndNormal ResultAtAngle(double angle)
        {
            NVector3 n = DirToWorld(new NVector3(Math.Cos(angle), Math.Sin(angle), 0));
            return MakeResult(GetPointAtAngle(angle), InwardPositiveNormals ? n.Negate() : n);
        }

        /// <summary>Points evenly spaced around the circle.</summary>
        public List<NVector3> GetPointsAroundCircle(int count)
        {
            return Enumerable.Range(0, Math.Max(count, 1)).Select(i => GetPointAtAngle(2 * Math.PI * i / Math.Max(count, 1))).ToList();
        }

        /// <summary>
        /// Simulated probe points about every <paramref name="spacing"/> along the circle, with random noise, moved
        /// off the feature by the radial offset (and the planar offset along the normal), and their probing directions.
        /// </summary>
        public (List<NVector3>, List<NVector3>) SimulateMeasurements(double spacing, double noiseMagnitude = 0, double planarOffset = 0, double radialOffset = 0)
        {
            int count = Math.Max(3, (int)Math.Ceiling(2 * Math.PI * Radius / spacing));
            var pts = new List<NVector3>(count);
            var dirs = new List<NVector3>(count);
            for (int i = 0; i < count; i++)
            {
                double a = 2 * Math.PI * i / count;
                NVector3 radial = DirToWorld(new NVector3(Math.Cos(a), Math.Sin(a), 0));
                NVector3 outward = InwardPositiveNormals ? radial.Negate() : radial;
                double noise = noiseMagnitude * (2 * Random.Shared.NextDouble() - 1);
                pts.Add(GetPointAtAngle(a) + outward * (radialOffset + noise) + GetAxis() * planarOffset);
                dirs.Add(outward.Negate());
            }
            return (pts, dirs);
        }

        public override List<NVector3> GetRepresentativePoints() => GetPointsAroundCircle(8);

        public override void SetWithRandomData()
        {
            base.SetWithRandomData();
            Radius = Rand(0.5, 5);
        }
    }
}
