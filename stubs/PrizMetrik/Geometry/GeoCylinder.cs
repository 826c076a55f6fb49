// Stand-in for a PrizMetrik.Geometry cylinder (PrizMetrik geometry library): projection and fit.
namespace PrizMetrik.Geometry
{
    /// <summary>A cylinder of <see cref="Diameter"/> around the axis through the origin.</summary>
    public class GeoCylinder : GeoFeature
    {
        public double Diameter { get; set; }
        public double R => Diameter / 2;

        public override void Offset(double distance) => Diameter += 2 * distance;

        internal override bool[] FrameFreedoms => [true, true, false, true, true, false];
        internal override double[] Sizes { get => [Diameter]; set => Diameter = value[0]; }

        internal override (Vec q, Vec n) Near(Vec l)
        {
            Vec u = new Vec(l.X, l.Y, 0).Unit();
            if (u.Z != 0)
                u = new Vec(1, 0, 0);
            return (u * (Diameter / 2) + new Vec(0, 0, l.Z), u);
        }
    }
}
