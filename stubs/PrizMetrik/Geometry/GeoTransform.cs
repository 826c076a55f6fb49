// Stand-in for PrizMetrik.Geometry.GeoTransform (PrizMetrik geometry library).
namespace PrizMetrik.Geometry
{
    /// <summary>A rigid frame: the rotation columns are the frame axes, X/Y/Z its origin.</summary>
    public class GeoTransform
    {
        public GeoTransform()
        {
            R1C1 = R2C2 = R3C3 = 1;
        }

        internal GeoTransform(Vec x, Vec y, Vec z, Vec origin)
        {
            (R1C1, R2C1, R3C1) = (x.X, x.Y, x.Z);
            (R1C2, R2C2, R3C2) = (y.X, y.Y, y.Z);
            (R1C3, R2C3, R3C3) = (z.X, z.Y, z.Z);
            (X, Y, Z) = (origin.X, origin.Y, origin.Z);
        }

        public double R1C1 { get; set; }
        public double R1C2 { get; set; }
        public double R1C3 { get; set; }
        public double R2C1 { get; set; }
        public double R2C2 { get; set; }
        public double R2C3 { get; set; }
        public double R3C1 { get; set; }
        public double R3C2 { get; set; }
        public double R3C3 { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
    }
}
