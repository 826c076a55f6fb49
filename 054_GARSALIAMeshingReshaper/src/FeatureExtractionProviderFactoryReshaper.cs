/*
 * Hands out one shared feature-extraction provider: the static constructor builds a single
 * ReshaperFeatureExtractionHelpers before first use, and every GetInstance call returns that same
 * object.
 */
using GARSALIA.Fitting.Geometry;

namespace GARSALIA.Meshing.Reshaper
{
    public class FeatureExtractionProviderFactoryReshaper
    {
        private static readonly ReshaperFeatureExtractionHelpers Instance;
        public static IFeatureExtractionProvider GetInstance()
        {
            return Instance;
        }
        static FeatureExtractionProviderFactoryReshaper()
        {
            Instance = new ReshaperFeatureExtractionHelpers();
        }
    }
}
