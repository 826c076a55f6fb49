// Stand-in for PrizMetrik.Geometry.GeoVector (PrizMetrik geometry library).
namespace PrizMetrik.Geometry
{
    /// <summary>A direction with length.</summary>
    public class GeoVector
    {
        public GeoVector() { }

        public GeoVector(double i, double j, double k)
        {
            I = i;
            J = j;
            K = k;
        }

        public double I { get; set; }
        public double J { get; set; }
        public double K { get; set; }
    }
}
