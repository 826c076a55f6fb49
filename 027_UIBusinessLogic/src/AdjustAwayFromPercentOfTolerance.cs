/*
 * Switches limit settings whose behavior is MatchStopToLimit over to Custom, using the limit
 * stop's current value, when a pending change leaves that side without a usable tolerance stop,
 * and can undo that switch. Each NeedToAdjustBehaviors overload handles one kind of change: new
 * stop color settings, a new colorization style or a new tolerance. It builds one tuple per
 * colorizer with the new value in place of the old and passes the tuples to
 * GetLimitBehaviorsThatNeedAdjustment, which asks the high and low checks for a BehaviorAdjuster
 * per side. If any adjusters were produced, a helper holding them is returned. The caller should
 * call AdjustAnyPercentOfToleranceToUserSpecified on apply and RevertAdjustment on undo, both on
 * that same instance.
 */
using GARSALIA.Core;
using UI.BusinessLogic.Commands;
using System.Collections.Generic;
using System.Linq;
using UI.Interfaces.Commands.Base;

namespace UI.BusinessLogic
{
    public class AdjustAwayFromPercentOfTolerance
    {
        /// <summary>
        /// Holds one limit setting, the limit stop's value and the setting's UserSpecifiedValue,
        /// all taken when the adjuster is created. The adjuster must therefore be built before
        /// DoNotUseTolerance overwrites UserSpecifiedValue, or the value restored on revert would
        /// be the overwritten one.
        /// </summary>
        private class BehaviorAdjuster
        {
            private readonly IStopLimitValueSetting _stopLimitSettings;
            private readonly double _currentLimitValue;
            private readonly double _beforeModificationValue;

            private BehaviorAdjuster(IStopLimitValueSetting stopLimitSettings, double currentLimitValue)
            {
                _stopLimitSettings = stopLimitSettings;
                _currentLimitValue = currentLimitValue;
                _beforeModificationValue = stopLimitSettings.UserSpecifiedValue;
            }

            /// <summary>
            /// Produces an adjuster only when a limit stop exists and the setting is in
            /// MatchStopToLimit. Otherwise it returns false and leaves adjuster null. A NaN or
            /// infinite stop value is replaced by 0, so a limit stop whose Value is NaN later
            /// becomes UserSpecifiedValue 0 under Custom.
            /// </summary>
            public static bool CanAdjustAwayFromTolerance(IStopLimitValueSetting stopLimitSettings, WorkingColorStop limitStop, out BehaviorAdjuster adjuster)
            {
                adjuster = null;
                if(limitStop == null)
                {
                    return false;
                }
                if (stopLimitSettings.Behavior == StopLimitValueBehavior.MatchStopToLimit)
                {
                    var value = limitStop.Value;
                    if(value.IsNaNOrInfinity())
                    {
                        value = 0;
                    }
                    adjuster = new BehaviorAdjuster(stopLimitSettings, value);
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Pins the limit to the stop value captured at creation, so it no longer follows the
            /// stop.
            /// </summary>
            public void DoNotUseTolerance()
            {
                _stopLimitSettings.Behavior = StopLimitValueBehavior.Custom;
                _stopLimitSettings.UserSpecifiedValue = _currentLimitValue;
            }

            /// <summary>
            /// Puts back MatchStopToLimit and the user value that was stored before
            /// DoNotUseTolerance ran.
            /// </summary>
            public void UseTolerance()
            {
                _stopLimitSettings.Behavior = StopLimitValueBehavior.MatchStopToLimit;
                _stopLimitSettings.UserSpecifiedValue = _beforeModificationValue;
            }
        }

        /// <summary>
        /// Holds up to two entries per colorizer, one for the high side and one for the low side,
        /// in the order they were found.
        /// </summary>
        List<BehaviorAdjuster> _behaviorsNeedAdjustment;

        private AdjustAwayFromPercentOfTolerance(List<BehaviorAdjuster> behaviorsThatNeedAdjustment)
        {
            _behaviorsNeedAdjustment = behaviorsThatNeedAdjustment;
        }

        public void AdjustAnyPercentOfToleranceToUserSpecified()
        {
            foreach(var b in _behaviorsNeedAdjustment)
            {
                b.DoNotUseTolerance();
            }
        }

        public void RevertAdjustment()
        {
            foreach (var b in _behaviorsNeedAdjustment)
            {
                b.UseTolerance();
            }
        }

        /// <summary>
        /// Checks new stop color settings. If they already contain a tolerance stop, nothing needs
        /// adjusting. Otherwise each colorizer is checked with newSettings in place of its own
        /// color settings, together with its current stops, value settings and tolerance.
        /// </summary>
        public static bool NeedToAdjustBehaviors(List<DynamicColorizer> wcs, StopColorSettings newSettings, out AdjustAwayFromPercentOfTolerance helper)
        {
            helper = null;

            if(newSettings.HasTolerancedStop())
            {
                return false;
            }

            List<BehaviorAdjuster> behaviorsNeedAdjustment = GetLimitBehaviorsThatNeedAdjustment(wcs.Select(c => (c.Stops, newSettings, c.Settings.StopValueSettings, c.Tolerance)));
            if (!behaviorsNeedAdjustment.Any())
            {
                return false;
            }
            helper = new AdjustAwayFromPercentOfTolerance(behaviorsNeedAdjustment);
            return true;
        }

        /// <summary>
        /// Checks a new colorization style. PercentStops returns false at once. For any other
        /// style, each colorizer is checked against its current color settings, so the caller
        /// should apply the style first, as ModifyColorizationStyleCommand does.
        /// </summary>
        public static bool NeedToAdjustBehaviors(List<DynamicColorizer> wcs, ColorizationStyle newColorizationStyle, out AdjustAwayFromPercentOfTolerance helper)
        {
            helper = null;

            if ( newColorizationStyle == ColorizationStyle.PercentStops ||
                newColorizationStyle == ColorizationStyle.PercentStops)
            {
                return false;
            }


            var behaviorsThatWereEffected = GetLimitBehaviorsThatNeedAdjustment(wcs.Select(c=>(c.Stops, c.Settings.StopColorSettings,c.Settings.StopValueSettings, c.Tolerance)));
            if (!behaviorsThatWereEffected.Any())
            {
                return false;
            }
            helper = new AdjustAwayFromPercentOfTolerance(behaviorsThatWereEffected);
            return true;
        }

        /// <summary>
        /// Checks a new tolerance. A non-null tolerance that uses both its lower and upper bounds
        /// needs no adjustment. Otherwise each colorizer is checked with newTolerance in place of
        /// its own.
        /// </summary>
        public static bool NeedToAdjustBehaviors(List<DynamicColorizer> wcs, IToleranceDeviation newTolerance, out AdjustAwayFromPercentOfTolerance helper)
        {
            helper = null;

            if (newTolerance?.UseLower == true && newTolerance.UseUpper == true)
            {
                return false;
            }

            var behaviorsThatWereEffected = GetLimitBehaviorsThatNeedAdjustment(wcs.Select(c => (c.Stops, c.Settings.StopColorSettings, c.Settings.StopValueSettings, newTolerance)));
            if (!behaviorsThatWereEffected.Any())
            {
                return false;
            }
            helper = new AdjustAwayFromPercentOfTolerance(behaviorsThatWereEffected);
            return true;
        }

        /// <summary>
        /// Checks the high side before the low side for each tuple. It returns an empty list when
        /// no side qualifies, and the callers treat that as nothing to adjust.
        /// </summary>
        private static List<BehaviorAdjuster> GetLimitBehaviorsThatNeedAdjustment(IEnumerable<(IDynamicColorStops stops, StopColorSettings colorSettings, StopValueSettings valueSettings, IToleranceDeviation tolerance)> tuples)
        {
            List<BehaviorAdjuster> adjusters = new List<BehaviorAdjuster>();
            foreach(var t in tuples)
            {
                var s = t.stops;
                var colorSettings = t.colorSettings;
                var valueSettings = t.valueSettings;
                var tolerance = t.tolerance;

                if (NeedToAdjustHighLimitBehavior(colorSettings, valueSettings, s.HighLimit, s.HighTolerance, tolerance, out var highAdjuster))
                {
                    adjusters.Add(highAdjuster);
                }
                if (NeedToAdjustLowLimitBehavior(colorSettings, valueSettings, s.LowLimit, s.LowTolerance, tolerance, out var lowAdjuster))
                {
                    adjusters.Add(lowAdjuster);
                }
            }
            return adjusters;
        }

        /// <summary>
        /// A side needs adjusting when it has no usable tolerance: the color settings have no
        /// HighTolerance, there is no high tolerance stop, or the tolerance cannot give a deviation
        /// range. Because of short-circuiting, when the tolerance is usable no adjuster is created
        /// and the out value stays null.
        /// </summary>
        private static bool NeedToAdjustHighLimitBehavior(StopColorSettings colorSettings, StopValueSettings valueSettings, WorkingColorStop limitStop, WorkingColorStop highToleranceStop, IToleranceDeviation tolerance, out BehaviorAdjuster adjuster)
        {
            adjuster = null;
            return (colorSettings.HighTolerance == null
                        || highToleranceStop == null
                        || !tolerance.CanGetDeviationRange())
            && BehaviorAdjuster.CanAdjustAwayFromTolerance(valueSettings.HighLimitSettings, limitStop, out adjuster);
        }

        /// <summary>
        /// Same rule as the high side, applied to LowTolerance, the low tolerance stop and
        /// LowLimitSettings.
        /// </summary>
        private static bool NeedToAdjustLowLimitBehavior(StopColorSettings colorSettings, StopValueSettings valueSettings, WorkingColorStop limitStop, WorkingColorStop lowToleranceStop, IToleranceDeviation tolerance, out BehaviorAdjuster adjuster)
        {
            adjuster = null;
            return (colorSettings.LowTolerance == null
                || lowToleranceStop == null
                || !tolerance.CanGetDeviationRange())
                && BehaviorAdjuster.CanAdjustAwayFromTolerance(valueSettings.LowLimitSettings, limitStop, out adjuster);
        }
    }
}
