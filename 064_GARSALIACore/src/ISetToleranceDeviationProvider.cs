namespace GARSALIA.Core
{
    /// <summary>
    /// Gives an editable two-sided tolerance.
    /// </summary>
    public interface ISetToleranceDeviationProvider : ISetToleranceProvider, IToleranceProvider<ISetToleranceDeviation>
    {
        new ISetToleranceDeviation GetTolerance();
    }
}
