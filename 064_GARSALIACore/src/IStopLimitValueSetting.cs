namespace GARSALIA.Core
{
    /// <summary>
    /// How a limit (end) stop of a dynamic colour map is placed.
    /// </summary>
    public interface IStopLimitValueSetting
    {
        StopLimitValueBehavior Behavior { get; set; }

        /// <summary>The stop value for <see cref="StopLimitValueBehavior.Custom"/>.</summary>
        double UserSpecifiedValue { get; set; }

        /// <summary>The distance beyond the tolerance limit, in percent of the tolerance range, for <see cref="StopLimitValueBehavior.CustomRangeOffset"/>.</summary>
        double PercentOfTolerance { get; set; }

        IStopLimitValueSetting MakeCopy();

        /// <summary>Takes the values of <paramref name="other"/>.</summary>
        void Set(IStopLimitValueSetting other);
    }
}
