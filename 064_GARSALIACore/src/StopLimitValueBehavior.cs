namespace GARSALIA.Core
{
    /// <summary>
    /// Where a limit (end) stop of a dynamic colour map is placed. One value serves both limits: for the low limit
    /// <see cref="MaxError"/> is the data minimum and <see cref="Plus3Sigma"/> is mean - 3 sigma.
    /// </summary>
    public enum StopLimitValueBehavior
    {
        /// <summary>The largest (smallest) value of the data.</summary>
        MaxError = 0,

        /// <summary>Mean plus (minus) three standard deviations of the data.</summary>
        Plus3Sigma = 1,

        /// <summary>Beyond the tolerance limit by a percentage of the tolerance range.</summary>
        PercentOfTolerance = 2,

        /// <summary>A value the user entered.</summary>
        UserSpecified = 3,

        /// <summary>At the tolerance limit itself.</summary>
        MatchStopToLimit = 4
    }
}
