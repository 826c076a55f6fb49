namespace GARSALIA.Core.Tolerance
{
    /// <summary>
    /// Provides a tolerance that has settings (user defined or from the general tables).
    /// </summary>
    public interface IToleranceSettingsProvider : ISetToleranceProvider, IToleranceProvider<IToleranceSettings>
    {
        new IToleranceSettings GetTolerance();
    }
}
