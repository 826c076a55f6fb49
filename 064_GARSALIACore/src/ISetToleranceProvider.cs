namespace GARSALIA.Core
{
    /// <summary>
    /// Gives an editable tolerance; set-tolerance commands change it through this provider.
    /// </summary>
    public interface ISetToleranceProvider : IToleranceProvider<ISetHighTolerance>
    {
    }
}
