// Stand-in for PrizMetrik.Geometry.GeoTorus (PrizMetrik geometry library): projection and fit.
namespace PrizMetrik.Geometry
{
    /// <summary>A torus around the axis through the origin.</summary>
    public class GeoTorus : GeoFeature
    {
        public double MajorRadius { get; set; }
        public double MinorRadius { get; set; }

        public void XYZIJK(double x, double y, double z, double i, double j, double k, double majorRadius, double minorRadius)
        {
            SetFrame(new Vec(x, y, z), new Vec(i, j, k), Xa);
            (MajorRadius, MinorRadius) = (majorRadius, minorRadius);
        }

        public override void Offset(double distance) => MinorRadius += distance;

        internal override bool[] FrameFreedoms => [true, true, true, true, true, false];
        internal override double[] Sizes { get => [MajorRadius, MinorRadius]; set => (MajorRadius, MinorRadius) = (value[0], value[1]); }

        internal override (Vec q, Vec n) Near(Vec l)
        {
            Vec u = new Vec(l.X, l.Y, 0).Unit();
            if (u.Z != 0)
                u = new Vec(1, 0, 0);
            Vec c = u * MajorRadius;
            Vec n = (l - c).Unit();
            return (c + n * MinorRadius, n);
        }
    }
}
