// Stand-in for PrizMetrik.Geometry.GeoSphere (a fitted sphere, as GdtSphere reports it).
namespace PrizMetrik.Geometry
{
    /// <summary>A sphere of radius R around (X, Y, Z).</summary>
    public class GeoSphere
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public double R { get; set; }
    }
}
