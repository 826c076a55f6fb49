using GARSALIA.Core;

namespace GARSALIA.Geometry
{
    /// <summary>
    /// Cylinder: its axis starts at the frame origin (centre of the base) and runs <see cref="Length"/> along frame Z.
    /// </summary>
    [Blur("Cylinder")]
    public class Cylinder : GeometryBase, IDirection, IRadius, IRay, ILength, ISurfaceGeometry, IInwardNormal, ISimulateMeasurements
    {
        public Cylinder()
        {
        }

        protected Cylinder(BlurSerializer s) : base(s)
        {
            Radius = s.ReadDouble();
            Length = s.ReadDouble();
            InwardPositiveNormals = s.ReadBool();
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(Radius);
            s.Write(Length);
            s.Write(InwardPositiveNormals);
        }

        public double Radius { get; set; }

        public double Length { get; set; }

        /// <summary>Projection normals point to the axis instead of away from it.</summary>
        public bool InwardPositiveNormals { get; set; }

        public override OffsetHandling OffsetCompensationMethod => OffsetHandling.Radial;

        public void Set(NVector3 origin, NVector3 axis) => Frame.SetOriginAndZAxis(origin, axis.Normalize());

        /// <summary>Centre of the base (the frame origin).</summary>
        public NVector3 GetCenter() => GetOrigin();

        public NVector3 GetMidPoint() => GetOrigin() + GetAxis() * (Length / 2);

        public NVector3 GetDirection() => GetAxis();

        public Ray GetRay() => new Ray(GetOrigin(), GetAxis());

        /// <summary>Centres of the two end circles.</summary>
        public void GetEndPoints(ref NVector3 ptA, ref NVector3 ptB)
        {
            ptA = GetOrigin();
            ptB = ptA + GetAxis() * Length;
        }

        void ILength.GetEndPoints(out NVector3 ptA, out NVector3 ptB)
        {
            ptA = ptB = default;
            GetEndPoints(ref ptA, ref ptB);
        }

        public void SetEndPoints(NVector3 start, NVector3 end)
        {
            NVector3 d = end - start;
            Length = d.Length();
            Frame.SetOriginAndZAxis(start, Length > 0 ? d / Length : GetAxis());
        }

        /// <summary>Turns the axis around; the cylinder keeps its place.</summary>
        public void ReverseDirection()
        {
            NVector3 a = default, b = default;
            GetEndPoints(ref a, ref b);
            SetEndPoints(b, a);
        }

        /// <summary>Same as <see cref="ReverseDirection"/>.</summary>
        public void Reverse() => ReverseDirection();

        /// <summary>Moves the start by <paramref name="startDelta"/> and the end by <paramref name="endDelta"/> along the axis.</summary>
        public void StretchLength(double startDelta, double endDelta)
        {
            Frame.SetTranslation(GetOrigin() + GetAxis() * startDelta);
            Length += endDelta - startDelta;
        }

        /// <summary>Circle of the cylinder radius at its middle, or at its base when <paramref name="atMiddle"/> is false.</summary>
        public Circle GetCircle(bool atMiddle)
        {
            var c = new Circle { Frame = new NTransform(Frame), Radius = Radius, InwardPositiveNormals = InwardPositiveNormals };
            if (atMiddle)
                c.Frame.SetTranslation(GetMidPoint());
            return c;
        }

        public bool ValidateGeometry() => Radius > 0 && Length >= 0 && GetOrigin().IsValid() && GetAxis().IsValid();

        public override void ScaleLength(double s)
        {
            Radius *= s;
            Length *= s;
        }

        public override void ScaleAngle(double s)
        {
        }

        public override double? GetSize() => Math.Max(Length, 2 * Radius);

        protected override double[] GetSizeValues() => new[] { Radius, Length };

        public override PointAndNormal ProjectPoint(NVector3 measuredPt, NVector3f measuredDirPartToInst = null)
        {
            NVector3 q = ToLocal(measuredPt);
            return ResultAt(q.x, q.y, q.z);
        }

        /// <summary>Nearest point on the cylinder wall between its ends.</summary>
        public PointAndNormal ProjectPointBoundedSnapToEnds(NVector3 pt)
        {
            NVector3 q = ToLocal(pt);
            return ResultAt(q.x, q.y, Math.Clamp(q.z, 0, Length));
        }

        public override PointAndNormal ProjectPointBounded(NVector3 measuredPt)
        {
            NVector3 q = ToLocal(measuredPt);
            return q.z < 0 || q.z > Length ? null : ResultAt(q.x, q.y, q.z);
        }

        private PointAndNormal ResultAt(double x, double y, double z)
        {
            double r = Math.Sqrt(x * x + y * y);
            if (r == 0)
                return null;
            NVector3 n = DirToWorld(new NVector3(x / r, y / r, 0));
            return MakeResult(ToWorld(new NVector3(x / r * Radius, y / r * Radius, z)), InwardPositiveNormals ? n.Negate() : n);
        }

        /// <summary>Points around the wall at both ends and in the middle.</summary>
        public override List<NVector3> GetRepresentativePoints()
        {
            return new[] { 0, Length / 2, Length }.SelectMany(z => Enumerable.Range(0, 4)
                .Select(i => ToWorld(new NVector3(Radius * Math.Cos(i * Math.PI / 2), Radius * Math.Sin(i * Math.PI / 2), z)))).ToList();
        }

        /// <summary>Sets the ends to the extent of the mesh vertices along the axis.</summary>
        public override void StretchExtentsToFitMesh(NMesh mesh)
        {
            if (mesh?.Vertices == null || !mesh.Vertices.Any())
                return;
            List<double> zs = mesh.Vertices.Select(v => ToLocal(v).z).ToList();
            StretchLength(zs.Min(), zs.Max() - Length);
        }

        /// <summary>
        /// Simulated probe points about every <paramref name="spacing"/> around and along the wall, with random noise,
        /// moved off the wall by the offset, and their probing directions.
        /// </summary>
        public (List<NVector3>, List<NVector3>) SimulateMeasurements(double spacing, double noiseMagnitude = 0, double planarOffset = 0, double radialOffset = 0)
        {
            int around = StepsFor(2 * Math.PI * Radius, spacing, 3), along = StepsFor(Length, spacing, 1);
            var onWall = Enumerable.Range(0, along).SelectMany(j => Enumerable.Range(0, around).Select(i => ToWorld(new NVector3(
                Radius * Math.Cos(2 * Math.PI * i / around), Radius * Math.Sin(2 * Math.PI * i / around), (j + 0.5) * Length / along))));
            return SimulateAt(onWall, noiseMagnitude, GetSimulationOffset(planarOffset, radialOffset));
        }

        public override void SetWithRandomData()
        {
            base.SetWithRandomData();
            Radius = Rand(0.5, 5);
            Length = Rand(0.5, 10);
        }
    }
}
