/*
 * Holds one shared, reassignable feature extraction provider instance for the fitting geometry
 * code.
 */
namespace GARSALIA.Fitting.Geometry;

public static class FeatureExtractionProviderInstance
{
    public static IFeatureExtractionProvider featureExtractionProvider = new FeatureExtractionProviderTestDouble();
}
