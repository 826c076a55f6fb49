namespace GARSALIA.Core
{
    /// <summary>
    /// How colours run between percent stops: in bands (<see cref="Discrete"/>) or as a gradient.
    /// </summary>
    public enum PercentStopsColorStyle
    {
        Invalid = 0,
        Discrete = 1,
        Continuous = 2
    }
}
