using GARSALIA.Geometry;

namespace GARSALIA.Core
{
    /// <summary>
    /// Torus: centred on the frame origin with its axis along frame Z. The tube centre circle has
    /// radius <see cref="MajorRadius"/>; the tube itself has radius <see cref="MinorRadius"/>.
    /// </summary>
    [Blur("Torus")]
    public class Torus : GeometryBase, IRadius, IInwardNormal, ISimulateMeasurements
    {
        public Torus()
        {
        }

        public Torus(Torus other)
        {
            Set(other);
        }

        protected Torus(BlurSerializer s) : base(s)
        {
            MajorRadius = s.ReadDouble();
            MinorRadius = s.ReadDouble();
            InwardPositiveNormals = s.ReadBool();
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(MajorRadius);
            s.Write(MinorRadius);
            s.Write(InwardPositiveNormals);
        }

        public double MajorRadius { get; set; }

        public double MinorRadius { get; set; }

        /// <summary>Same as <see cref="MajorRadius"/>.</summary>
        public double Radius
        {
            get { return MajorRadius; }
            set { MajorRadius = value; }
        }

        /// <summary>Projection normals point into the tube instead of out of it.</summary>
        public bool InwardPositiveNormals { get; set; }

        public override OffsetHandling OffsetCompensationMethod => OffsetHandling.SurfaceOfRevolution;

        public void Set(Torus other)
        {
            Frame = new NTransform(other.Frame);
            MajorRadius = other.MajorRadius;
            MinorRadius = other.MinorRadius;
            InwardPositiveNormals = other.InwardPositiveNormals;
        }

        public Torus MakeCopy() => new Torus(this);

        public bool ValidateGeometry() => MajorRadius > 0 && MinorRadius > 0 && GetOrigin().IsValid() && GetAxis().IsValid();

        public override void ScaleLength(double s)
        {
            MajorRadius *= s;
            MinorRadius *= s;
        }

        public override void ScaleAngle(double s)
        {
        }

        public override double? GetSize() => 2 * (MajorRadius + MinorRadius);

        protected override double[] GetSizeValues() => new[] { MajorRadius, MinorRadius };

        /// <summary>
        /// Nearest point on the tube: the point is taken to the nearest point of the centre circle,
        /// then out along that direction by the minor radius. Null for a point on the centre circle.
        /// </summary>
        public override PointAndNormal ProjectPoint(NVector3 measuredPt, NVector3f measuredDirPartToInst = null)
        {
            NVector3 q = ToLocal(measuredPt);
            double rho = Math.Sqrt(q.x * q.x + q.y * q.y);
            NVector3 ring = rho > 0 ? new NVector3(q.x / rho * MajorRadius, q.y / rho * MajorRadius, 0) : new NVector3(MajorRadius, 0, 0);
            NVector3 d = q - ring;
            double dist = d.Length();
            if (dist == 0)
                return null;
            NVector3 n = d / dist;
            NVector3 normal = DirToWorld(n);
            return MakeResult(ToWorld(ring + n * MinorRadius), InwardPositiveNormals ? normal.Negate() : normal);
        }

        /// <summary>Points around the outer equator and the top of the tube.</summary>
        public override List<NVector3> GetRepresentativePoints()
        {
            return Enumerable.Range(0, 4).SelectMany(i =>
            {
                double c = Math.Cos(i * Math.PI / 2), s = Math.Sin(i * Math.PI / 2);
                return new[]
                {
                    ToWorld(new NVector3(c * (MajorRadius + MinorRadius), s * (MajorRadius + MinorRadius), 0)),
                    ToWorld(new NVector3(c * MajorRadius, s * MajorRadius, MinorRadius))
                };
            }).ToList();
        }

        /// <summary>
        /// Simulated probe points about every <paramref name="spacing"/> around the ring and around the tube, with
        /// random noise, moved off the surface by the offset, and their probing directions.
        /// </summary>
        public (List<NVector3>, List<NVector3>) SimulateMeasurements(double spacing, double noiseMagnitude = 0, double planarOffset = 0, double radialOffset = 0)
        {
            int aroundRing = StepsFor(2 * Math.PI * MajorRadius, spacing, 3), aroundTube = StepsFor(2 * Math.PI * MinorRadius, spacing, 3);
            var onTorus = Enumerable.Range(0, aroundRing).SelectMany(i => Enumerable.Range(0, aroundTube).Select(j =>
            {
                double u = 2 * Math.PI * i / aroundRing, v = 2 * Math.PI * j / aroundTube, r = MajorRadius + MinorRadius * Math.Cos(v);
                return ToWorld(new NVector3(r * Math.Cos(u), r * Math.Sin(u), MinorRadius * Math.Sin(v)));
            }));
            return SimulateAt(onTorus, noiseMagnitude, GetSimulationOffset(planarOffset, radialOffset));
        }

        public override void SetWithRandomData()
        {
            base.SetWithRandomData();
            MajorRadius = Rand(2, 10);
            MinorRadius = Rand(0.2, 1.5);
        }
    }
}
