namespace GARSALIA.Core
{
    /// <summary>
    /// Strength of the instrument's signal filtering while scanning.
    /// </summary>
    public enum SignalFilter
    {
        Off,
        Low,
        Medium,
        High
    }
}
