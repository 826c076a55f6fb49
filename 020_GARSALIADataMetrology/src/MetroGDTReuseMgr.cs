/*
 * Caches the toys built from GDT objects so the marshaller can find an existing toy before
 * creating another. Features and datums map by instance to a geometry construction, and sets of
 * features map to a pattern toy. Each Get returns null when nothing is registered, and each
 * Register overwrites any earlier entry for the same key.
 */
using System.Collections.Generic;

namespace GARSALIA.Data.Metrology
{
    /// <summary>
    /// Will be used to find or create toys for GDT objects 
    /// </summary>
    public class MetroGDTReuseMgr
    {
        private Dictionary<GARSALIA.GDT.GDTFeature, GeometryConstruction> _featReuseMap;
        private Dictionary<GARSALIA.GDT.GDTDatum, GeometryConstruction> _datReuseMap;
        /// <summary>
        /// Keys are GarsaliaDeepObSet instances built from feature sequences, so whether two
        /// sequences reach the same pattern depends on that type's equality and hashing.
        /// </summary>
        private Dictionary<Core.GarsaliaDeepObSet<GARSALIA.GDT.GDTFeature>, PatternToy> _patternReuseMap;

        public MetroGDTReuseMgr()
        {
            _featReuseMap = new Dictionary<GARSALIA.GDT.GDTFeature, GeometryConstruction>();
            _datReuseMap = new Dictionary<GARSALIA.GDT.GDTDatum, GeometryConstruction>();
            _patternReuseMap = new Dictionary<Core.GarsaliaDeepObSet<GARSALIA.GDT.GDTFeature>, PatternToy>();
        }
        public GeometryConstruction GetFeatureToy(GARSALIA.GDT.GDTFeature gdtFeat)
        {
            GeometryConstruction toy;
            _featReuseMap.TryGetValue(gdtFeat, out toy);
            return toy;
        }

        public void RegisterFeatureToy(GARSALIA.GDT.GDTFeature gdtFeat, GeometryConstruction featToy)
        {
            _featReuseMap[gdtFeat] = featToy;
        }

        public GeometryConstruction GetDatumToy(GARSALIA.GDT.GDTDatum gdtDat)
        {
            GeometryConstruction datToy;
            _datReuseMap.TryGetValue(gdtDat, out datToy);
            return datToy;
        }

        public void RegisterDatumToy(GARSALIA.GDT.GDTDatum gdtDat, GeometryConstruction datToy)
        {
            _datReuseMap[gdtDat] = datToy;
        }

        /// <summary>
        /// A new set is built from the sequence on every call. A lookup succeeds only when that set
        /// compares equal to one passed to RegisterPatternToy.
        /// </summary>
        public PatternToy GetPatternToy(IEnumerable<GARSALIA.GDT.GDTFeature> gdtFeats)
        {
            PatternToy toy;
            var set = new Core.GarsaliaDeepObSet<GARSALIA.GDT.GDTFeature>(gdtFeats);
            _patternReuseMap.TryGetValue(set, out toy);
            return toy;
        }

        /// <summary>
        /// The marshaller registers a pattern right after creating it, before filling its feature
        /// bucket, so a lookup can return a pattern whose bucket is still being filled.
        /// </summary>
        public void RegisterPatternToy(IEnumerable<GARSALIA.GDT.GDTFeature> gdtFeats, PatternToy patToy)
        {
            var set = new Core.GarsaliaDeepObSet<GARSALIA.GDT.GDTFeature>(gdtFeats);
            _patternReuseMap[set] = patToy;
        }
    }
}
