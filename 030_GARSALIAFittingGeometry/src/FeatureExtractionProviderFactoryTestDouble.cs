/*
 * Hands out one shared stateless provider whose extraction methods return fixed placeholder
 * results.
 */
namespace GARSALIA.Fitting.Geometry
{
    public static class FeatureExtractionProviderFactoryTestDouble
    {
        private static readonly FeatureExtractionProviderTestDouble Instance = new();

        public static IFeatureExtractionProvider GetInstance()
        {
            return Instance;
        }
    }
}
