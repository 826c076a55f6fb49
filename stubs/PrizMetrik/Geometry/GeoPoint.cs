// Stand-in for PrizMetrik.Geometry.GeoPoint (PrizMetrik geometry library).
namespace PrizMetrik.Geometry
{
    /// <summary>A point.</summary>
    public class GeoPoint
    {
        public GeoPoint() { }

        public GeoPoint(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        internal Vec V => new Vec(X, Y, Z);
    }
}
