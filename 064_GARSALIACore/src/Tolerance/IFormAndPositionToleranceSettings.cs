namespace GARSALIA.Core.Tolerance
{
    /// <summary>
    /// Settings of an upper-only form and position tolerance.
    /// </summary>
    public interface IFormAndPositionToleranceSettings : IToleranceSettingsBase<IHighTolerance, ISetHighTolerance>
    {
    }
}
