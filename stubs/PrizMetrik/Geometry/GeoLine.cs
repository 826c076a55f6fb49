// Stand-in for PrizMetrik.Geometry.GeoLine (a fitted line, as GdtAxis reports it).
namespace PrizMetrik.Geometry
{
    /// <summary>A line through (X, Y, Z) along (I, J, K).</summary>
    public class GeoLine
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public double I { get; set; }
        public double J { get; set; }
        public double K { get; set; }
    }
}
