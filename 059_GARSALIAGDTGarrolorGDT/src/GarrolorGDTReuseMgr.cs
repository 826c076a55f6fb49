/*
 * Keeps two maps from GDT objects to Garrolor data, one to feature objects and one to tolerance
 * IDs, so checks that share a feature or tolerance can reuse the same Garrolor object or ID. It
 * also keeps three counters that issue fresh IDs. Callers look up first, and when nothing is found
 * they take a new ID from a counter and register it.
 */
using Garrolor.FeatureCommunication;
using System.Collections.Generic;
using System.Linq;

namespace GARSALIA.GDT.GarrolorGDT
{
    /// <summary>
    /// Helper class for reusing Garrolor objects between tolerances as much as possible.
    /// </summary>
    internal class GarrolorGDTReuseMgr
    {
        private Dictionary<GDTFeature, Feature> _featDict;
        private Dictionary<GDTCheck, ulong> _tolIDDict;

        /// <summary>
        /// Each counter starts at its own base. The first feature ID issued is 1000, then 1001, and
        /// so on, while size and geometric tolerance IDs begin at 2000 and 3000.
        /// </summary>
        private static readonly ulong _baseFeatureID = 1000;
        private static readonly ulong _baseSizeTolID = 2000;
        private static readonly ulong _baseGeomTolID = 3000;
        private ulong _nextFeatureID = _baseFeatureID;
        private ulong _nextSizeTolID = _baseSizeTolID;
        private ulong _nextGeomTolID = _baseGeomTolID;

        public ulong GetAndIncrementNextGarrolorFeatureID() { return _nextFeatureID++; }
        public ulong GetAndIncrementNextGarrolorSizeTolID() { return _nextSizeTolID++; }
        public ulong GetAndIncrementNextGarrolorGeomTolID() { return _nextGeomTolID++; }   

        public GarrolorGDTReuseMgr() 
        {
            _featDict = new Dictionary<GDTFeature, Feature>();
            _tolIDDict = new Dictionary<GDTCheck, ulong>();
        }
        
        public Feature GetGarrolorFeature(GDTFeature gdtFeature)
        {
            // An unregistered feature gives null, which callers treat as needing a new Garrolor
            // feature.
            _featDict.TryGetValue( gdtFeature, out Feature hexFeature);
            return hexFeature;
        }
        public void RegisterFeature(GDTFeature gdtFeature, Feature hexFeature) 
        {
            _featDict[gdtFeature] = hexFeature;
        }
        public int GetNumFeatures() { return _featDict.Count; }

        public List<GDTFeature> GetGDTFeatures()
        {
            return _featDict.Keys.ToList();
        }
        public List<Feature> GetGarrolorFeatures()
        {
            return _featDict.Values.ToList();
        }

        public void RegisterTolID(GDTCheck gdtCheck, ulong tolID) 
        {
            _tolIDDict[gdtCheck] = tolID;
        }
        /// <summary>
        /// An unregistered check yields 0, the default of ulong, which is below every base the
        /// counters start from.
        /// </summary>
        public ulong GetTolID(GDTCheck gdtCheck) 
        {
            _tolIDDict.TryGetValue(gdtCheck, out ulong tolID);
            return tolID;
        }
    }
}
