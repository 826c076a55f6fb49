/*
 * Holds the placement of one end stop of a dynamic colour map and computes its value. The three
 * stored settings are serialized in a fixed order. Every change goes through SetField, which
 * raises PropertyChanged only when the value really differs. GetValue picks its source by
 * Behavior: data statistics, the tolerance limit on this stop's side, that limit pushed outward by
 * a percent of the tolerance range, or the user value. Derived classes supply Direction and
 * MakeCopy.
 */
using System.ComponentModel;

namespace GARSALIA.Core
{
    /// <summary>
    /// Placement of one limit stop of a dynamic colour map; <see cref="Direction"/> is +1 for the high limit and -1 for the low one.
    /// </summary>
    public abstract class LimitStopValueSettings : IStopLimitValueSetting, IBlurSerializable, INotifyPropertyChanged
    {
        private StopLimitValueBehavior _behavior;
        private double _userSpecifiedValue;
        private double _percentOfTolerance;

        protected LimitStopValueSettings(StopLimitValueBehavior behavior, double userSpecifiedValue, double percentOfTolerance)
        {
            _behavior = behavior;
            _userSpecifiedValue = userSpecifiedValue;
            _percentOfTolerance = percentOfTolerance;
        }

        protected LimitStopValueSettings(BlurSerializer s)
        {
            // The reads must keep the order that Serialize writes (behavior, user value, percent),
            // or saved settings land in the wrong fields.
            _behavior = s.Read<StopLimitValueBehavior>();
            _userSpecifiedValue = s.ReadDouble();
            _percentOfTolerance = s.ReadDouble();
        }

        public void Serialize(BlurSerializer s)
        {
            s.Write(_behavior);
            s.Write(_userSpecifiedValue);
            s.Write(_percentOfTolerance);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected abstract int Direction { get; }

        public StopLimitValueBehavior Behavior
        {
            get => _behavior;
            set => SetField(ref _behavior, value, nameof(Behavior));
        }

        public double UserSpecifiedValue
        {
            get => _userSpecifiedValue;
            set => SetField(ref _userSpecifiedValue, value, nameof(UserSpecifiedValue));
        }

        public double PercentOfTolerance
        {
            get => _percentOfTolerance;
            set => SetField(ref _percentOfTolerance, value, nameof(PercentOfTolerance));
        }

        public abstract IStopLimitValueSetting MakeCopy();

        /// <summary>
        /// Assigns through the properties, not the fields, so each value that changes raises its
        /// own PropertyChanged.
        /// </summary>
        public void Set(IStopLimitValueSetting other)
        {
            Behavior = other.Behavior;
            UserSpecifiedValue = other.UserSpecifiedValue;
            PercentOfTolerance = other.PercentOfTolerance;
        }

        /// <summary>
        /// The limit value by <see cref="Behavior"/>; infinite (outward) when the data or tolerance it needs is missing.
        /// </summary>
        public double GetValue(StatisticsDouble data, IToleranceDeviation tolerance)
        {
            bool hasData = data != null && data.Count > 0;
            // The limit on this stop's side only: Upper for Direction +1, Lower for -1. It is null
            // when there is no tolerance or that side's Use flag is off.
            double? tol = Direction > 0 ? (tolerance?.UseUpper == true ? tolerance.Upper : null) : (tolerance?.UseLower == true ? tolerance.Lower : null);
            // Max, Min and the sigma cases ignore Direction and need at least one data value. For
            // CustomRangeOffset with Upper 0.05, Lower -0.05, 50 percent and Direction +1: 0.05 +
            // 1 × 50 / 100 × 0.10 = 0.10. Any other behavior, Custom included, uses the user
            // value.
            double? value = _behavior switch
            {
                StopLimitValueBehavior.Max => hasData ? data.Max : null,
                StopLimitValueBehavior.Min => hasData ? data.Min : null,
                StopLimitValueBehavior.PlusSigma3 => hasData ? data.Avg + 3 * data.StdDev : null,
                StopLimitValueBehavior.MinusSigma3 => hasData ? data.Avg - 3 * data.StdDev : null,
                StopLimitValueBehavior.CustomRangeOffset => tol.HasValue && tolerance.CanGetDeviationRange()
                    ? tol + Direction * _percentOfTolerance / 100 * (tolerance.Upper - tolerance.Lower) : null,
                StopLimitValueBehavior.MatchStopToLimit => tol,
                _ => _userSpecifiedValue
            };
            // A null, NaN or infinite result becomes +infinity for the high stop and -infinity for
            // the low one, which puts the stop outside every finite value.
            return value is double v && double.IsFinite(v) ? v : Direction * double.PositiveInfinity;
        }

        private void SetField<T>(ref T field, T value, string name)
        {
            // An equal value returns here without an event. Under the default comparer NaN equals
            // NaN, so setting NaN twice raises only one event.
            if (EqualityComparer<T>.Default.Equals(field, value)) return;
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
