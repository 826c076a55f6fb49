namespace GARSALIA.Core
{
    /// <summary>
    /// Colour stops computed from data and tolerance; a stop the colour map does not have is null.
    /// </summary>
    public interface IDynamicColorStops : IHaveColorStops
    {
        WorkingColorStop HighLimit { get; }
        WorkingColorStop LowLimit { get; }
        WorkingColorStop HighTolerance { get; }
        WorkingColorStop LowTolerance { get; }
        WorkingColorStop HighWarning { get; }
        WorkingColorStop LowWarning { get; }
    }
}
