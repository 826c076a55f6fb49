/*
 * Singleton tolerance whose upper and lower limits are both enabled but set to the largest and
 * smallest double, so together they span every value.
 */
namespace GARSALIA.Data.Metrology.Tolerance.GeneralTolerance.ToleranceFromNominalValue.InvalidTolerances;

using GARSALIA.Core;

public class NoNominalProviderSoNoToleranceProvided : IToleranceDeviation, IHighTolerance
{
    public static readonly NoNominalProviderSoNoToleranceProvided Instance = new();

    public double Upper => double.MaxValue;
    public bool UseUpper => true;
    public double Lower => double.MinValue;
    public bool UseLower => true;
}
