/*
 * Declares a Gaussian areal-scan filtering contract returning a five-element tuple, and a static
 * holder whose public field starts as a test double set in the static constructor and can be
 * reassigned.
 */
using GARSALIA.Core;

namespace GARSALIA.Fitting.Geometry;

public interface ISurfaceFiltering
{
    (List<NVector3>, List<NVector3f>, List<int>, bool, string)
        GaussianFilterForArealScans(
        List<NVector3> nominalPoints,
        List<NVector3> nominalSurfaceNormals,
        List<NVector3> measuredPoints,
        double lambda_c,
        bool robust,
        bool enablePointThinning,
        CancellationToken cancellationToken = default);
}

public static class SurfaceFilteringProviderInstance
{
    public static ISurfaceFiltering SurfaceFilteringProvider;

    static SurfaceFilteringProviderInstance()
    {
        SurfaceFilteringProvider = new SurfaceFilteringProviderTestDouble();
    }
}
