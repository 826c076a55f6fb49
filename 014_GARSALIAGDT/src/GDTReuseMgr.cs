using GARSALIA.Geometry;
using GARSALIA.Core;

namespace GARSALIA.GDT
{
    /// <summary>
    /// Manager class for keeping track of GDT objects that may be shared with other GDT objects.  This object has been
    /// written to track copied and scaled objects. Object adjustments should always be made to these
    /// managed copies and never to the original object.  Subclasses of GDTBase should invoke the GDTBase overrides when 
    /// objects are part of a complex organization of objects to ensure that all objects are copied and scaled properly.
    /// </summary>
    public class GDTReuseMgr
    {
        /// <summary>
        /// Keys use the types' equality; unless GDTFeature overrides Equals and GetHashCode this is
        /// reference identity, which is what lets shared objects be detected.
        /// </summary>
        private Dictionary<GDTFeature, GDTFeature> _featCopyDict;
        private Dictionary<GDTFeature, bool> _featScaleDict;

        private Dictionary<GDTDatum, GDTDatum> _datCopyDict;
        private Dictionary<GDTDatum, bool> _datScaleDict;

        /// <summary>
        /// Generic scaled flags for any GDTBase, separate from the feature and datum flags, so one
        /// object can be tracked in several dictionaries independently.
        /// </summary>
        private Dictionary<GDTBase, bool> _objScaleDict;

        /// <summary>
        /// Default contructor
        /// </summary>
        public GDTReuseMgr()
        {
            _featCopyDict = new Dictionary<GDTFeature, GDTFeature>();
            _featScaleDict = new Dictionary<GDTFeature, bool>();
            _datCopyDict = new Dictionary<GDTDatum, GDTDatum>();
            _datScaleDict = new Dictionary<GDTDatum, bool>();
            _objScaleDict = new Dictionary<GDTBase, bool>();
        }

        /// <summary>
        /// Gets a copy for a given features from the reuse manager.  If this feature has been used as targed
        /// for a copy operation, then the copy will exist in the reuse manager, otherwise null is returned. 
        /// </summary>
        /// <param name="origFeat">the original feature to dret a copy for</param>
        /// <returns>the copy</returns>
        public GDTFeature? GetFeatureCopy(GDTFeature origFeat)
        {
            // TryGetValue leaves feat null on a miss, which the callers treat as not copied yet.
            _ = _featCopyDict.TryGetValue(origFeat, out GDTFeature? feat);
            return feat;
        }

        /// <summary>
        /// Registers a copy of a feature.  This is used by the GetFeatureCopy() method.
        /// </summary>
        /// <param name="origFeat">the original feature</param>
        /// <param name="featCopy">the copy</param>
        public void RegisterFeatureCopy(GDTFeature origFeat, GDTFeature featCopy)
        {
            // Indexer assignment overwrites an earlier registration instead of throwing on a
            // duplicate key.
            _featCopyDict[origFeat] = featCopy;
        }

        /// <summary>
        /// Checks if a feature has been scaled already
        /// </summary>
        /// <param name="feat">the feature to check</param>
        /// <returns>true, if scaled</returns>
        public bool IsFeatureScaled(GDTFeature feat)
        {
            // A missing entry yields false, so untracked features count as not scaled.
            _ = _featScaleDict.TryGetValue(feat, out bool value);
            return value;
        }

        /// <summary>
        /// Marks a feature as scaled by registering the feature as scaled.
        /// </summary>
        /// <param name="feat"></param>
        public void MarkFeatureAsScaled(GDTFeature feat)
        {
            _featScaleDict[feat] = true;
        }

        /// <summary>
        /// Gets a copy for a given datum from the reuse manager.  If this datum has been used as target
        /// for a copy operation, then the copy will exist in the reuse manager, otherwise null is returned. 
        /// </summary>
        /// <param name="origDat">the original datum to dret a copy for</param>
        /// <returns>the copy</returns>
        public GDTDatum? GetDatumCopy(GDTDatum origDat)
        {
            // Returns null when the datum has not been copied through this manager.
            _ = _datCopyDict.TryGetValue(origDat, out GDTDatum? dat);
            return dat;
        }

        /// <summary>
        /// Registers a copy of a datum.  This is used by the GetDatumCopy() method. 
        /// </summary>
        /// <param name="origDat">the original datum</param>
        /// <param name="datCopy">the copy</param>
        public void RegisterDatumCopy(GDTDatum origDat, GDTDatum datCopy)
        {
            // Re-registering the same original replaces the earlier copy.
            _datCopyDict[origDat] = datCopy;
        }

        /// <summary>
        /// Checks if a datum has been scaled already
        /// </summary>
        /// <param name="dat">the datum to check</param>
        /// <returns>true, if scaled</returns>
        public bool IsDatumScaled(GDTDatum dat)
        {
            // Absent datums default to false.
            _ = _datScaleDict.TryGetValue(dat, out bool value);
            return value;
        }

        /// <summary>
        /// Marks a datum as scaled by registering the datum as scaled.
        /// </summary>
        /// <param name="dat"></param>
        public void MarkDatumAsScaled(GDTDatum dat)
        {
            _datScaleDict[dat] = true;
        }

        /// <summary>
        /// Checks if an object has been scaled already
        /// </summary>
        /// <param name="obj">the object to check</param>
        /// <returns>true, if scaled</returns>
        public bool IsObjectScaled(GDTBase obj)
        {
            // Absent objects default to false, so callers must mark after scaling to avoid a
            // second pass.
            _ = _objScaleDict.TryGetValue(obj, out bool value);
            return value;
        }

        /// <summary>
        /// Marks an object as scaled by registering the object as scaled.
        /// </summary>
        /// <param name="obj"></param>
        public void MarkObjectAsScaled(GDTBase obj)
        {
            // Flags are never cleared; use a new manager for each independent copy or scale
            // operation.
            _objScaleDict[obj] = true;
        }
    }
}
