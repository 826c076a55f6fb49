/*
 * Singleton tolerance with both limits disabled, which CreateTolerance returns for an empty table
 * cell; its bounds are the extreme doubles.
 */
namespace GARSALIA.Data.Metrology.Tolerance.GeneralTolerance.ToleranceFromNominalValue.InvalidTolerances;

using GARSALIA.Core;

public class ToleranceUnsetForNominalValue : IToleranceDeviation, IHighTolerance
{
    public static readonly ToleranceUnsetForNominalValue Instance = new();

    public double Upper => double.MaxValue;
    public bool UseUpper => false;
    public double Lower => double.MinValue;
    public bool UseLower => false;
}
