namespace GARSALIA.Core
{
    /// <summary>
    /// The colour map presets; <see cref="Custom"/> is an edited copy of one. The older names are aliases of the current ones.
    /// </summary>
    public enum ColorizerStyleType
    {
        None = 0,
        Unspecified = None,
        Custom = 1,
        UserSpecified = Custom,
        Continuous = 2,
        TolerancedContinuous = 3,
        ToleranceBased = TolerancedContinuous,
        TolerancedGoNoGo = 4,
        ToleranceBasedDiscrete = TolerancedGoNoGo,
        TolerancedGoNoGoWithWarning = 5,
        DiscreteEightColor = 6,
        DiscreteSpecified = DiscreteEightColor,
        DiscreteSixteenColor = 7,
        DiscreteThirtyTwoColor = 8
    }
}
