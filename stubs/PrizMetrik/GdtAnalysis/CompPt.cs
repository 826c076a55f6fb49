// Stand-in for PrizMetrik.GdtAnalysis.CompPt (a compensated point with its nominal).
using PrizMetrik.Geometry;

namespace PrizMetrik.GdtAnalysis
{
    public class CompPt
    {
        private readonly GeoPoint _actPoint;
        private readonly GeoUnitVector _actNormal;
        private readonly GeoPoint _nomPoint;
        private readonly GeoUnitVector _nomNormal;

        public CompPt(GeoPoint actPoint, GeoUnitVector actNormal, GeoPoint nomPoint, GeoUnitVector nomNormal)
        {
            _actPoint = actPoint;
            _actNormal = actNormal;
            _nomPoint = nomPoint;
            _nomNormal = nomNormal;
        }

        public GeoPoint GetActPoint() => _actPoint;
        public GeoUnitVector GetActNormal() => _actNormal;
        public GeoPoint GetNomPoint() => _nomPoint;
        public GeoUnitVector GetNomNormal() => _nomNormal;
    }
}
