/*
 * Holds one shared, reassignable geometry fit provider instance for this namespace.
 */
namespace GARSALIA.Fitting.Geometry;

public static class GeomFitProviderInstance
{
    public static IGeomFitProvider geomFitProvider = new GeomFitProviderTestDouble();
}
