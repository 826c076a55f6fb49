/*
 * Maps geometry constructions to GDT features, and datum-capable objects to GDT datums, each in
 * its own dictionary keyed by the given instance. A lookup returns null when the key was never
 * registered. Registering a key again replaces its earlier value.
 */
using System.Collections.Generic;

namespace GARSALIA.Data.Metrology
{
    public class GDTMetroReuseMgr
    {
        private Dictionary<GeometryConstruction, GARSALIA.GDT.GDTFeature> _featReuseMap;
        private Dictionary<GDT.ICanBeDatum, GARSALIA.GDT.GDTDatum> _datReuseMap;

        public GDTMetroReuseMgr()
        {
            _featReuseMap = new Dictionary<GeometryConstruction, GARSALIA.GDT.GDTFeature>();
            _datReuseMap = new Dictionary<GDT.ICanBeDatum, GARSALIA.GDT.GDTDatum>();
        }

        /// <summary>
        /// TryGetValue leaves gdtFeat null on a miss, so callers get null rather than an exception
        /// and must check for it.
        /// </summary>
        public GARSALIA.GDT.GDTFeature GetFeature(GeometryConstruction featToy)
        {
            GARSALIA.GDT.GDTFeature gdtFeat;
            _featReuseMap.TryGetValue(featToy, out gdtFeat);
            return gdtFeat;
        }

        public void RegisterFeature(GeometryConstruction featToy, GARSALIA.GDT.GDTFeature gdtFeat)
        {
            _featReuseMap[featToy] = gdtFeat;
        }

        public GARSALIA.GDT.GDTDatum GetDatum(GDT.ICanBeDatum datToy)
        {
            GARSALIA.GDT.GDTDatum gdtDat;
            _datReuseMap.TryGetValue(datToy, out gdtDat);
            return gdtDat;
        }

        public void RegisterDatum(GDT.ICanBeDatum datToy, GARSALIA.GDT.GDTDatum gdtDat)
        {
            _datReuseMap[datToy] = gdtDat;
        }
    }
}
