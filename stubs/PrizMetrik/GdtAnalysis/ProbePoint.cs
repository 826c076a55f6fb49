// Stand-in for PrizMetrik.GdtAnalysis.ProbePoint (a measured point with probing direction and nominal).
using PrizMetrik.Geometry;

namespace PrizMetrik.GdtAnalysis
{
    public class ProbePoint
    {
        private readonly GeoPoint _actPoint;
        private readonly GeoVector _actNormal;
        private readonly GeoPoint _nomPoint;
        private readonly GeoVector _nomNormal;

        public ProbePoint(GeoPoint actPoint, GeoVector actNormal, GeoPoint nomPoint, GeoVector nomNormal, double probeRadius)
        {
            _actPoint = actPoint;
            _actNormal = actNormal;
            _nomPoint = nomPoint;
            _nomNormal = nomNormal;
            ProbeRadius = probeRadius;
        }

        public double ProbeRadius { get; }
        public GeoPoint GetActPoint() => _actPoint;
        public GeoVector GetActNormal() => _actNormal;
        public GeoPoint GetNomPoint() => _nomPoint;
        public GeoVector GetNomNormal() => _nomNormal;
    }
}
