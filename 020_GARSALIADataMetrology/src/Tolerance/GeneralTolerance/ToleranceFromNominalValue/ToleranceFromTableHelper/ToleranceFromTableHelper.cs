/*
 * Resolves a tolerance from a table for a nominal value and class name, and remembers the last
 * result. GetTolerance first asks the provider for a nominal value. With no provider or no value
 * it returns a NoNominalProviderSoNoToleranceProvided. Otherwise the table is queried only when
 * the value or class differs from the cached lookup, and the new result replaces the cache.
 */
namespace GARSALIA.Data.Metrology.Tolerance.GeneralTolerance.ToleranceFromNominalValue.ToleranceFromTableHelper;

using InvalidTolerances;
using GARSALIA.Core;
using GARSALIA.Core.Tolerance;

public class CachedTolerance
{
    private readonly double _nominalValue;
    private readonly string _toleranceClass;

    public CachedTolerance(string toleranceClass, double nominalValue, IHighTolerance tolerance)
    {
        _toleranceClass = toleranceClass;
        _nominalValue = nominalValue;
        Tolerance = tolerance;
    }

    public IHighTolerance Tolerance { get; }

    /// <summary>
    /// Example: cached for "Medium" at 10.0, a call with 10.0 and "Fine" pulls a new value, as does
    /// a value that IsEqualWithinTolerance does not match to 10.0.
    /// </summary>
    public bool NeedToPullNewValue(double newNominalValue, string toleranceClass) =>
        NominalValueChanged(newNominalValue) || ToleranceClassChanged(toleranceClass);

    private bool NominalValueChanged(double newNominalValue) => !_nominalValue.IsEqualWithinTolerance(newNominalValue);
    private bool ToleranceClassChanged(string toleranceClass) => _toleranceClass != toleranceClass;
}

public class ToleranceFromTableHelper
{
    private readonly IToleranceTable _toleranceTable;
    private CachedTolerance? _cachedTolerance;

    public ToleranceFromTableHelper(IToleranceTable toleranceTable)
    {
        _toleranceTable = toleranceTable;
    }

    public IHighTolerance GetTolerance(INominalValueProvider? nominalValueProvider, string toleranceClass)
    {
        var maybeNominalValue = nominalValueProvider?.GetNominalValue();
        // GetNominalValue is called once per lookup; a provider that returns null is handled the
        // same as no provider.
        if (nominalValueProvider == null || maybeNominalValue == null)
            return new NoNominalProviderSoNoToleranceProvided();

        var nominalValue = maybeNominalValue.Value;
        return GetToleranceFromTable(nominalValue, toleranceClass);
    }

    private IHighTolerance GetToleranceFromTable(double currentNominal, string toleranceClass)
    {
        // With no cache yet, the null-coalescing yields true, so the first call reaches the table.
        if (!(_cachedTolerance?.NeedToPullNewValue(currentNominal, toleranceClass) ?? true))
            return _cachedTolerance!.Tolerance;

        var toleranceFromTable = _toleranceTable.GetTolerance(currentNominal, toleranceClass);

        CacheToleranceFromLookup(currentNominal, toleranceClass, toleranceFromTable);

        return _cachedTolerance!.Tolerance;
    }

    public static bool IsInvalidTolerance(IHighTolerance? tolerance)
    {
        // Only the no-provider result counts as invalid; a ToleranceUnsetForNominalValue from an
        // empty table cell returns false.
        return tolerance is NoNominalProviderSoNoToleranceProvided;
    }

    private void CacheToleranceFromLookup(double currentNominal, string toleranceClass, IHighTolerance toleranceFromTable)
    {
        _cachedTolerance = new CachedTolerance(toleranceClass, currentNominal, toleranceFromTable);
    }
}
