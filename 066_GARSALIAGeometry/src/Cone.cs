using GARSALIA.Core;

namespace GARSALIA.Geometry
{
    /// <summary>
    /// Cone with its vertex at the frame origin, opening along frame Z. The surface runs from
    /// <see cref="StartOffsetFromOrigin"/> to <see cref="Length"/> along the axis; <see cref="IncludedAngle"/> is the full angle in degrees.
    /// </summary>
    [Blur("Cone")]
    public class Cone : GeometryBase, IDirection, IPointReducible, IRay, ILength, ISurfaceGeometry, IInwardNormal, ISimulateMeasurements
    {
        public Cone()
        {
        }

        protected Cone(BlurSerializer s) : base(s)
        {
            IncludedAngle = s.ReadDouble();
            Length = s.ReadDouble();
            StartOffsetFromOrigin = s.ReadDouble();
            InwardPositiveNormals = s.ReadBool();
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(IncludedAngle);
            s.Write(Length);
            s.Write(StartOffsetFromOrigin);
            s.Write(InwardPositiveNormals);
        }

        /// <summary>Full opening angle, degrees.</summary>
        public double IncludedAngle { get; set; }

        /// <summary>Distance along the axis from the vertex to the far end.</summary>
        public double Length { get; set; }

        /// <summary>Distance along the axis from the vertex to the near end.</summary>
        public double StartOffsetFromOrigin { get; set; }

        /// <summary>Projection normals point to the axis instead of away from it.</summary>
        public bool InwardPositiveNormals { get; set; }

        private double HalfAngleRad => IncludedAngle * Math.PI / 360;

        public override OffsetHandling OffsetCompensationMethod => OffsetHandling.SurfaceOfRevolution;

        public void Set(Cone other)
        {
            Frame = new NTransform(other.Frame);
            IncludedAngle = other.IncludedAngle;
            Length = other.Length;
            StartOffsetFromOrigin = other.StartOffsetFromOrigin;
            InwardPositiveNormals = other.InwardPositiveNormals;
        }

        public double GetRadiusAtDistanceFromVertex(double distance) => distance * Math.Tan(HalfAngleRad);

        public NVector3 GetReduciblePoint() => GetOrigin();

        public NVector3 GetDirection() => GetAxis();

        public void ReverseDirection() => FlipZAxisWhilePreservingXAxis();

        public Ray GetRay() => new Ray(GetOrigin(), GetAxis());

        /// <summary>Points on the axis at the near and far ends.</summary>
        public void GetEndPoints(ref NVector3 ptA, ref NVector3 ptB)
        {
            ptA = ToWorld(new NVector3(0, 0, StartOffsetFromOrigin));
            ptB = ToWorld(new NVector3(0, 0, Length));
        }

        void ILength.GetEndPoints(out NVector3 ptA, out NVector3 ptB)
        {
            ptA = ptB = default;
            GetEndPoints(ref ptA, ref ptB);
        }

        public NVector3 GetMidPoint() => ToWorld(new NVector3(0, 0, (StartOffsetFromOrigin + Length) / 2));

        /// <summary>Sets the ends to the extent of the points along the axis.</summary>
        public void AdjustLengthUsingPoints(IEnumerable<NVector3> points)
        {
            List<double> zs = points.Select(p => ToLocal(p).z).ToList();
            if (zs.Count == 0)
                return;
            StartOffsetFromOrigin = Math.Max(0, zs.Min());
            Length = Math.Max(StartOffsetFromOrigin, zs.Max());
        }

        public bool ValidateGeometry() => IncludedAngle > 0 && IncludedAngle < 180 && Length >= StartOffsetFromOrigin && GetOrigin().IsValid() && GetAxis().IsValid();

        public override void ScaleLength(double s)
        {
            Length *= s;
            StartOffsetFromOrigin *= s;
        }

        public override void ScaleAngle(double s) => IncludedAngle *= s;

        public override double? GetSize() => Math.Max(Length - StartOffsetFromOrigin, 2 * GetRadiusAtDistanceFromVertex(Length));

        protected override double[] GetSizeValues() => new[] { IncludedAngle, Length, StartOffsetFromOrigin };

        /// <summary>Nearest point on the (one-sided, unbounded) cone surface; the vertex for points behind it.</summary>
        public override PointAndNormal ProjectPoint(NVector3 measuredPt, NVector3f measuredDirPartToInst = null)
        {
            NVector3 q = ToLocal(measuredPt);
            double r = Math.Sqrt(q.x * q.x + q.y * q.y);
            double sa = Math.Sin(HalfAngleRad), ca = Math.Cos(HalfAngleRad);
            NVector3 radial = r > 0 ? new NVector3(q.x / r, q.y / r, 0) : new NVector3(1, 0, 0);
            double t = Math.Max(0, r * sa + q.z * ca);
            NVector3 p = radial * (t * sa) + new NVector3(0, 0, t * ca);
            NVector3 n = DirToWorld(radial * ca + new NVector3(0, 0, -sa));
            return MakeResult(ToWorld(p), InwardPositiveNormals ? n.Negate() : n);
        }

        /// <summary>Extends the cone along its axis over the mesh vertices.</summary>
        public override void StretchExtentsToFitMesh(NMesh mesh)
        {
            if (mesh?.Vertices != null)
                AdjustLengthUsingPoints(mesh.Vertices);
        }

        /// <summary>
        /// Simulated probe points on rings about <paramref name="spacing"/> apart between the ends of the surface,
        /// with random noise, moved off the surface by the offset, and their probing directions.
        /// </summary>
        public (List<NVector3>, List<NVector3>) SimulateMeasurements(double spacing, double noiseMagnitude = 0, double planarOffset = 0, double radialOffset = 0)
        {
            int rings = StepsFor((Length - StartOffsetFromOrigin) / Math.Cos(HalfAngleRad), spacing, 1);
            var onCone = Enumerable.Range(0, rings).SelectMany(k =>
            {
                double z = StartOffsetFromOrigin + (k + 0.5) * (Length - StartOffsetFromOrigin) / rings, r = GetRadiusAtDistanceFromVertex(z);
                int around = StepsFor(2 * Math.PI * r, spacing, 3);
                return Enumerable.Range(0, around).Select(i => ToWorld(new NVector3(
                    r * Math.Cos(2 * Math.PI * i / around), r * Math.Sin(2 * Math.PI * i / around), z)));
            });
            return SimulateAt(onCone, noiseMagnitude, GetSimulationOffset(planarOffset, radialOffset));
        }

        public override void SetWithRandomData()
        {
            base.SetWithRandomData();
            IncludedAngle = Rand(10, 120);
            StartOffsetFromOrigin = Rand(0, 2);
            Length = StartOffsetFromOrigin + Rand(0.5, 10);
        }
    }
}
