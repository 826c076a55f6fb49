using GARSALIA.Core;

namespace GARSALIA.Geometry
{
    /// <summary>
    /// Sphere centred on the frame origin.
    /// </summary>
    [Blur("Sphere")]
    public class Sphere : GeometryBase, IRadius, IPointReducible, ISurfaceGeometry, IInwardNormal, ISimulateMeasurements
    {
        public Sphere()
        {
        }

        public Sphere(NVector3 center, double radius = 0, double NominalRasterDistance = 0)
        {
            SetOrigin(center);
            Radius = radius;
            this.NominalRasterDistance = NominalRasterDistance;
        }

        protected Sphere(BlurSerializer s) : base(s)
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

        /// <summary>Size on screen, in raster units, for spheres used only to fit a view; 0 when the radius applies.</summary>
        public double NominalRasterDistance { get; set; }

        /// <summary>Projection normals point to the centre instead of away from it.</summary>
        public bool InwardPositiveNormals { get; set; }

        public override OffsetHandling OffsetCompensationMethod => OffsetHandling.Radial;

        public void SetOrigin(NVector3 center) => Frame.SetTranslation(center);

        public NVector3 GetReduciblePoint() => GetOrigin();

        public override void ScaleLength(double s) => Radius *= s;

        public override void ScaleAngle(double s)
        {
        }

        public override double? GetSize() => 2 * Radius;

        protected override double[] GetSizeValues() => new[] { Radius };

        /// <summary>Nearest point on the sphere; null for the centre itself.</summary>
        public override PointAndNormal ProjectPoint(NVector3 measuredPt, NVector3f measuredDirPartToInst = null)
        {
            NVector3 d = measuredPt - GetOrigin();
            if (d.Length() == 0)
                return null;
            NVector3 n = d.Normalize();
            return MakeResult(GetOrigin() + n * Radius, InwardPositiveNormals ? n.Negate() : n);
        }

        /// <summary>The six poles of the sphere along the frame axes.</summary>
        public override List<NVector3> GetRepresentativePoints()
        {
            NVector3 c = GetOrigin();
            return new[] { Frame.GetXAxis(), Frame.GetYAxis(), Frame.GetZAxis() }
                .SelectMany(a => new[] { c + a * Radius, c - a * Radius }).ToList();
        }

        /// <summary>
        /// Simulated probe points on rings about <paramref name="spacing"/> apart from pole to pole, with random
        /// noise, moved off the sphere by the offset, and their probing directions.
        /// </summary>
        public (List<NVector3>, List<NVector3>) SimulateMeasurements(double spacing, double noiseMagnitude = 0, double planarOffset = 0, double radialOffset = 0)
        {
            int rings = StepsFor(Math.PI * Radius, spacing, 2);
            var onSphere = Enumerable.Range(0, rings).SelectMany(k =>
            {
                double polar = (k + 0.5) * Math.PI / rings, r = Radius * Math.Sin(polar);
                int around = StepsFor(2 * Math.PI * r, spacing, 3);
                return Enumerable.Range(0, around).Select(i => ToWorld(new NVector3(
                    r * Math.Cos(2 * Math.PI * i / around), r * Math.Sin(2 * Math.PI * i / around), Radius * Math.Cos(polar))));
            });
            return SimulateAt(onSphere, noiseMagnitude, GetSimulationOffset(planarOffset, radialOffset));
        }

        public override void SetWithRandomData()
        {
            base.SetWithRandomData();
            Radius = Rand(0.5, 5);
        }
    }
}
