namespace GARSALIA.Core
{
    /// <summary>
    /// A view model whose toy gives the deviation tolerance it displays.
    /// </summary>
    public interface IHaveToleranceProvider
    {
        ISetToleranceDeviationProvider ToleranceProvider { get; }
    }
}
