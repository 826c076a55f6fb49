// Stand-in for PrizMetrik.Geometry.GeoCone (PrizMetrik geometry library): projection and fit.
namespace PrizMetrik.Geometry
{
    /// <summary>A cone with its vertex at the origin, opening along the axis by the included angle (degrees).</summary>
    public class GeoCone : GeoFeature
    {
        public double IncludedAngle { get; set; }
        public double FullAngle => IncludedAngle;

        public void XYZIJKA(double x, double y, double z, double i, double j, double k, double includedAngle)
        {
            SetFrame(new Vec(x, y, z), new Vec(i, j, k), Xa);
            IncludedAngle = includedAngle;
        }

        /// <summary>The vertex moves along the axis so that the flank moves by the distance.</summary>
        public override void Offset(double distance) => O = O - Za * (distance / Math.Sin(IncludedAngle * Math.PI / 360));

        internal override bool[] FrameFreedoms => [true, true, true, true, true, false];
        internal override double[] Sizes { get => [IncludedAngle]; set => IncludedAngle = value[0]; }

        internal override (Vec q, Vec n) Near(Vec l)
        {
            double half = IncludedAngle * Math.PI / 360, rho = Math.Sqrt(l.X * l.X + l.Y * l.Y);
            Vec u = rho > 0 ? new Vec(l.X / rho, l.Y / rho, 0) : new Vec(1, 0, 0);
            // In the (radial, axial) half plane the surface line runs along (sin, cos) and its
            // outward normal is (cos, -sin).
            double s = rho * Math.Cos(half) - l.Z * Math.Sin(half);
            double fr = rho - s * Math.Cos(half), fz = l.Z + s * Math.Sin(half);
            return (u * fr + new Vec(0, 0, fz), u * Math.Cos(half) + new Vec(0, 0, -Math.Sin(half)));
        }
    }
}
