namespace GARSALIA.Core
{
    /// <summary>
    /// The colour map presets; <see cref="Custom"/> is an edited copy of one. The aliases
    /// come last, so each value's name is its first one.
    /// </summary>
    public enum ColorizerStyleType
    {
        None = 0,
        Custom = 1,
        Continuous = 2,
        TolerancedContinuous = 3,
        TolerancedGoNoGo = 4,
        TolerancedGoNoGoWithWarning = 5,
        DiscreteEightColor = 6,
        DiscreteSixteenColor = 7,
        DiscreteThirtyTwoColor = 8,

        Unspecified = None,
        UserSpecified = Custom
    }
}
