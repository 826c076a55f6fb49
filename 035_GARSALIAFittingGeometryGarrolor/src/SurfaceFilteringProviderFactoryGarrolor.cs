namespace GARSALIA.Fitting.Geometry.Garrolor;

/// <summary>
/// Provides instances of <see cref="ISurfaceFiltering"/> without requiring boxing.
/// </summary>
public static class SurfaceFilteringProviderFactoryGarrolor
{
    /// <summary>
    /// <see cref="ISurfaceFiltering"/> backed by Garrolor MetrologyFiltering library.
    /// </summary>
    private static readonly SurfaceFiltering Instance = new SurfaceFiltering();

    /// <summary>
    /// Gets an instance of <see cref="ISurfaceFiltering"/>.
    /// </summary>
    /// <returns>Implementation for <see cref="ISurfaceFiltering"/>.</returns>
    public static ISurfaceFiltering GetInstance()
    {
        // Always returns the same shared instance, which holds no per-call state, so concurrent
        // callers can use it.
        return Instance;
    }
}
