/*
 * Chooses the range type from which bounds are given: only high gives UpToValue, only low gives
 * OverValue, neither gives AllValues, and both give a NominalRange.
 */
namespace GARSALIA.Data.Metrology.Tolerance.GeneralTolerance.ToleranceTables;

using GARSALIA.Core.Tolerance;

public static class NominalRangeBuilder
{
    public static INominalRange Create(double? low, double? high)
    {
        if (low == null && high != null)
            return new UpToValue(high.Value);

        if (low != null && high == null)
            return new OverValue(low.Value);

        if (low == null && high == null)
            return new AllValues();

        return new NominalRange(low.Value, high.Value);
    }
}
