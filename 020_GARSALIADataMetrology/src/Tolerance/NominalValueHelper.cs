/*
 * Finds a nominal value for a measured item by looking for a nominal value provider on its nominal
 * side first and its actual side second. For constructions, a provider is the physical item itself
 * or, failing that, its geometry.
 */
using GARSALIA.Core;
using GARSALIA.Geometry;
using GARSALIA.Data.Framework.Interfaces;

namespace GARSALIA.Data.Metrology.Tolerance;

public static class NominalValueHelper
{
    public static double? GetNominalValue<TGeom>(IActualNominal<TGeom> toy) where TGeom : GeometryBase, INominalValueProvider
    {
        return GetNominalValue(toy.GetNominal(), toy.GetActual());
    }
    
    /// <summary>
    /// Returns null for a null item or when neither the item nor its geometry is a provider.
    /// </summary>
    private static INominalValueProvider? GetNominalValueProvider(PhysicalToy? toy)
    {
        if (toy is INominalValueProvider nominalValueProvider)
        {
            return nominalValueProvider;
        }

        if (toy?.GetGeometry() is INominalValueProvider geometryNominalValueProvider)
        {
            return geometryNominalValueProvider;
        }

        return null;
    }

    public static double? GetNominalValue(Construction construction)
    {
        var nominal = GetNominalValueProvider(construction.GetNominalOrComputedNominal());
        var actual = GetNominalValueProvider(construction.GetActualPhysicalToy());
        return GetNominalValue(nominal, actual);
    }

    /// <summary>
    /// The nominal provider wins whenever it exists, even if its value is null. For example,
    /// nominal present with null gives null, and the actual is not consulted.
    /// </summary>
    private static double? GetNominalValue(INominalValueProvider? nominal, INominalValueProvider? actual)
    {
        var candidate = nominal ?? actual;
        return candidate?.GetNominalValue();
    }
}
