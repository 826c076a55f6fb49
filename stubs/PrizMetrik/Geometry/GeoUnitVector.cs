// Stand-in for PrizMetrik.Geometry.GeoUnitVector (PrizMetrik geometry library).
namespace PrizMetrik.Geometry
{
    /// <summary>A direction of unit length (0,0,1 by default).</summary>
    public class GeoUnitVector
    {
        public GeoUnitVector() : this(0, 0, 1) { }

        public GeoUnitVector(double i, double j, double k)
        {
            Set(new Vec(i, j, k));
        }

        public double I { get; private set; }
        public double J { get; private set; }
        public double K { get; private set; }

        internal Vec V => new Vec(I, J, K);

        internal void Set(Vec v)
        {
            v = v.Unit();
            (I, J, K) = (v.X, v.Y, v.Z);
        }
    }
}
