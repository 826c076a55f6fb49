namespace GARSALIA.Core
{
    /// <summary>
    /// Where a limit (end) stop of a dynamic colour map is placed. <see cref="Max"/> and <see cref="PlusSigma3"/> serve
    /// the high limit, <see cref="Min"/> and <see cref="MinusSigma3"/> the low one; the rest serve both.
    /// </summary>
    public enum StopLimitValueBehavior
    {
        /// <summary>The largest value of the data.</summary>
        Max = 0,

        /// <summary>The smallest value of the data.</summary>
        Min = 1,

        /// <summary>Mean plus three standard deviations of the data.</summary>
        PlusSigma3 = 2,

        /// <summary>Mean minus three standard deviations of the data.</summary>
        MinusSigma3 = 3,

        /// <summary>A value the user entered.</summary>
        Custom = 4,

        /// <summary>Beyond the tolerance limit by a percentage of the tolerance range.</summary>
        CustomRangeOffset = 5,

        /// <summary>At the tolerance limit itself.</summary>
        MatchStopToLimit = 6,

        PercentOfTolerance = CustomRangeOffset
    }
}
