namespace Garrolor.GDT
{
    /// <summary>
    /// Per-feature statistics the engine returns with an evaluation, kept natively and passed back
    /// for visual display scaling.
    /// </summary>
    public interface IStatistics
    {
        IntPtr getRawStatistics();
    }
}
