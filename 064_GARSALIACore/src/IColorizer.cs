namespace GARSALIA.Core
{
    /// <summary>
    /// A colour map: its current stops, and events when their values or colours change
    /// (as observables through <see cref="ColorizerExtensions"/>).
    /// </summary>
    public interface IColorizer : IDisposable
    {
        /// <summary>The current stops; null when they cannot be given (e.g. colour maps that differ).</summary>
        IHaveColorStops GetStops();

        event EventHandler StopsChanged;

        event EventHandler ColorChanged;
    }
}
