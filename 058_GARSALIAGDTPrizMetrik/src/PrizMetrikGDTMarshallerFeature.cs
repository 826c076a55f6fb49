using GARSALIA.GDT;
using PrizMetrik.GdtAnalysis;
using Geo = GARSALIA.Geometry;

namespace GARSALIA.GDT.PrizMetrik
{
    internal static partial class PrizMetrikGDTMarshaller
    {
        /// <summary>
        /// The library feature for one GDT feature, chosen by its nominal shape, with its measurements as probe points.
        /// Features are shared through the reuse manager; removePattern asks for a feature of its own, outside any
        /// pattern the shared one may belong to.
        /// </summary>
        public static bool GetFeature(this GDTFeature feat, PrizMetrikGDTReuseMgr reuseMgr, PrizMetrikLog prizLog, out GdtFeature featPriz, out string errorMessage, bool removePattern)
        {
            errorMessage = null;
            featPriz = removePattern ? null : reuseMgr?.GetFeature(feat);
            if (featPriz != null)
            {
                return true;
            }
            if (feat?.Nominal == null)
            {
                errorMessage = Strings.no_nominal_geometry_for_feature;
                return false;
            }

            featPriz = feat.Nominal switch
            {
                Geo.Plane => new GdtPlane(),
                Geo.Circle => new GdtCircle(),
                Geo.Cylinder => new GdtCylinder(),
                Geo.Cone => new GdtCone(),
                Geo.Sphere => new GdtSphere(),
                Geo.Ellipse => new GdtEllipse(),
                Geo.Line => new GdtAxis(),
                _ => null
            };
            if (featPriz is not IMeasurePoints measureFeat)
            {
                errorMessage = Strings.unsupported_feature_type + " " + feat.Nominal.GetType().Name;
                return false;
            }

            featPriz.Name = GetNextFeatureName(feat);
            var points = feat.Measurements.GetProbePointCollection(feat.Nominal, prizLog, featPriz.Name);
            measureFeat.SetProbePoints(points);
            prizLog?.AddFeatureProbePoints(featPriz.Name, points);
            if (!removePattern)
            {
                reuseMgr?.RegisterFeature(feat, featPriz);
            }
            return true;
        }
    }
}
