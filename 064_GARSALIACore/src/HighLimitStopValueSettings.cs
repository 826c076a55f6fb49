/*
 * Describes the high limit stop of a colour map by handing its behaviour, user value and tolerance
 * percent to the shared limit-stop base; it adds only a Direction of 1 and a copy method.
 */
namespace GARSALIA.Core
{
    /// <summary>
    /// Placement of the high limit stop of a dynamic colour map.
    /// </summary>
    [Blur("HighLimitStopValueSettings")]
    public class HighLimitStopValueSettings : LimitStopValueSettings
    {
        public HighLimitStopValueSettings(StopLimitValueBehavior behavior = StopLimitValueBehavior.Max, double userSpecifiedValue = 0, double percentOfTolerance = 50)
            : base(behavior, userSpecifiedValue, percentOfTolerance)
        {
        }

        /// <summary>
        /// Deserializing constructor; the base reads back what Serialize wrote, in the same order.
        /// </summary>
        protected HighLimitStopValueSettings(BlurSerializer s) : base(s)
        {
        }

        protected override int Direction => 1;

        /// <summary>
        /// The copy is built from the three current settings, so changing it leaves this instance
        /// unchanged.
        /// </summary>
        public override IStopLimitValueSetting MakeCopy() => new HighLimitStopValueSettings(Behavior, UserSpecifiedValue, PercentOfTolerance);
    }
}
