using GARSALIA.Core;

namespace GARSALIA.Geometry
{
    /// <summary>
    /// Paraboloid of revolution with its vertex at the frame origin, opening along frame Z: z = r² / (4 f),
    /// cut off at depth <see cref="Length"/>.
    /// </summary>
    [Blur("Paraboloid")]
    public class Paraboloid : GeometryBase, IDirection, IRay, ILength, IPointReducible, ISurfaceGeometry, IInwardNormal, ISimulateMeasurements
    {
        public Paraboloid()
        {
        }

        protected Paraboloid(BlurSerializer s) : base(s)
        {
            FocalLength = s.ReadDouble();
            Length = s.ReadDouble();
            InwardPositiveNormals = s.ReadBool();
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(FocalLength);
            s.Write(Length);
            s.Write(InwardPositiveNormals);
        }

        /// <summary>Distance from the vertex to the focus.</summary>
        public double FocalLength { get; set; }

        /// <summary>Depth along the axis from the vertex to the rim.</summary>
        public double Length { get; set; }

        /// <summary>Projection normals point to the axis side instead of away from it.</summary>
        public bool InwardPositiveNormals { get; set; }

        public override OffsetHandling OffsetCompensationMethod => OffsetHandling.SurfaceOfRevolution;

        /// <summary>Radius of the rim.</summary>
        public double RimRadius => Math.Sqrt(4 * FocalLength * Math.Max(0, Length));

        public NVector3 GetReduciblePoint() => GetOrigin();

        public NVector3 GetDirection() => GetAxis();

        public void ReverseDirection() => FlipZAxisWhilePreservingXAxis();

        public Ray GetRay() => new Ray(GetOrigin(), GetAxis());

        /// <summary>The vertex and the centre of the rim.</summary>
        public void GetEndPoints(ref NVector3 ptA, ref NVector3 ptB)
        {
            ptA = GetOrigin();
            ptB = ToWorld(new NVector3(0, 0, Length));
        }

        void ILength.GetEndPoints(out NVector3 ptA, out NVector3 ptB)
        {
            ptA = ptB = default;
            GetEndPoints(ref ptA, ref ptB);
        }

        public NVector3 GetMidPoint() => ToWorld(new NVector3(0, 0, Length / 2));

        public override PointAndNormal ProjectPoint(NVector3 measuredPt, NVector3f measuredDirPartToInst = null)
        {
            return Project(measuredPt, double.MaxValue);
        }

        /// <summary>Nearest point on the paraboloid up to its rim; points beyond snap to the rim.</summary>
        public PointAndNormal ProjectPointBoundedSnapToRim(NVector3 pt)
        {
            return Project(pt, RimRadius);
        }

        private PointAndNormal Project(NVector3 pt, double maxRadius)
        {
            NVector3 q = ToLocal(pt);
            double f = FocalLength, r = Math.Sqrt(q.x * q.x + q.y * q.y);
            // Nearest s (radius on the surface) solves s³ + p s + c = 0.
            double p = 8 * f * f * (1 - q.z / (2 * f)), c = -8 * f * f * r;
            double disc = c * c / 4 + p * p * p / 27, s;
            if (disc >= 0)
                s = Math.Cbrt(-c / 2 + Math.Sqrt(disc)) + Math.Cbrt(-c / 2 - Math.Sqrt(disc));
            else
                s = 2 * Math.Sqrt(-p / 3) * Math.Cos(Math.Acos(Math.Clamp(3 * c / (2 * p) * Math.Sqrt(-3 / p), -1, 1)) / 3);
            s = Math.Clamp(s, 0, maxRadius);
            NVector3 radial = r > 0 ? new NVector3(q.x / r, q.y / r, 0) : new NVector3(1, 0, 0);
            NVector3 local = radial * s + new NVector3(0, 0, s * s / (4 * f));
            NVector3 n = DirToWorld((radial * (s / (2 * f)) + new NVector3(0, 0, -1)).Normalize());
            return MakeResult(ToWorld(local), InwardPositiveNormals ? n.Negate() : n);
        }

        public override void ScaleLength(double s)
        {
            FocalLength *= s;
            Length *= s;
        }

        public override void ScaleAngle(double s)
        {
        }

        public override double? GetSize() => Math.Max(Length, 2 * RimRadius);

        protected override double[] GetSizeValues() => new[] { FocalLength, Length };

        /// <summary>
        /// Simulated probe points on rings about <paramref name="spacing"/> apart out to the rim, with random noise,
        /// moved off the surface by the offset, and their probing directions.
        /// </summary>
        public (List<NVector3>, List<NVector3>) SimulateMeasurements(double spacing, double noiseMagnitude = 0, double planarOffset = 0, double radialOffset = 0)
        {
            int rings = StepsFor(RimRadius, spacing, 1);
            var onSurface = Enumerable.Range(0, rings).SelectMany(k =>
            {
                double r = (k + 0.5) * RimRadius / rings;
                int around = StepsFor(2 * Math.PI * r, spacing, 3);
                return Enumerable.Range(0, around).Select(i => ToWorld(new NVector3(
                    r * Math.Cos(2 * Math.PI * i / around), r * Math.Sin(2 * Math.PI * i / around), r * r / (4 * FocalLength))));
            });
            return SimulateAt(onSurface, noiseMagnitude, GetSimulationOffset(planarOffset, radialOffset));
        }

        public override void SetWithRandomData()
        {
            base.SetWithRandomData();
            FocalLength = Rand(0.5, 5);
            Length = Rand(0.5, 5);
        }
    }
}
