namespace GARSALIA.Core.Tolerance
{
    /// <summary>
    /// Settings of a two-sided (deviation) tolerance, e.g. linear or angular dimensions.
    /// </summary>
    public interface IToleranceDeviationSettings : IToleranceSettingsBase<IToleranceDeviation, ISetToleranceDeviation>, ISetToleranceDeviation
    {
    }
}
