namespace GARSALIA.Core
{
    /// <summary>
    /// Which stops a dynamic colour map places between its low and high limit.
    /// </summary>
    public enum ColorizationStyle
    {
        /// <summary>Only the two limits.</summary>
        OneColor = 0,

        /// <summary>Stops evenly spaced between the limits.</summary>
        PercentStops = 1,

        /// <summary>Stops at the tolerance limits.</summary>
        Toleranced = 2,

        /// <summary>Stops at the tolerance limits and at warning offsets inside them.</summary>
        TolerancedWithWarning = 3
    }
}
