/*
 * Places the low end stop. Direction -1 sends missing values to negative infinity and pushes range
 * offsets below the lower limit.
 */
namespace GARSALIA.Core
{
    /// <summary>
    /// Placement of the low limit stop of a dynamic colour map.
    /// </summary>
    [Blur("LowLimitStopValueSettings")]
    public class LowLimitStopValueSettings : LimitStopValueSettings
    {
        /// <summary>
        /// The defaults use the data minimum and keep a 50 percent offset for when the behavior is
        /// switched to a range offset.
        /// </summary>
        public LowLimitStopValueSettings(StopLimitValueBehavior behavior = StopLimitValueBehavior.Min, double userSpecifiedValue = 0, double percentOfTolerance = 50)
            : base(behavior, userSpecifiedValue, percentOfTolerance)
        {
        }

        protected LowLimitStopValueSettings(BlurSerializer s) : base(s)
        {
        }

        protected override int Direction => -1;

        public override IStopLimitValueSetting MakeCopy() => new LowLimitStopValueSettings(Behavior, UserSpecifiedValue, PercentOfTolerance);
    }
}
