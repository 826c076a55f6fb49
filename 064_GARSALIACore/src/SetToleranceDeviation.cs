/*
 * Adds editing and change events to ToleranceDeviation. Each getter reads Values, and each setter
 * goes through Apply with the other three values unchanged. Because both Values and Apply are
 * overridable, SetToleranceDeviationHighOnly can send reads and writes to a wrapped deviation.
 */
using System.ComponentModel;

namespace GARSALIA.Core
{
    /// <summary>
    /// An editable two-sided tolerance that reports each changed property.
    /// </summary>
    [Blur("SetToleranceDeviation")]
    public class SetToleranceDeviation : ToleranceDeviation, ISetToleranceDeviation
    {
        public SetToleranceDeviation(double lower, double upper, bool useLower, bool useUpper)
            : base(lower, upper, useLower, useUpper)
        {
        }

        public SetToleranceDeviation(IToleranceDeviation source)
            : this(source.Lower, source.Upper, source.UseLower, source.UseUpper)
        {
        }

        protected SetToleranceDeviation(BlurSerializer s) : base(s)
        {
        }

        /// <summary>
        /// The sign of the input is ignored, so both 0.2 and -0.2 give the limits -0.2 to 0.2.
        /// </summary>
        public new static SetToleranceDeviation CreateSymmetric(double tolerance) =>
            new SetToleranceDeviation(-Math.Abs(tolerance), Math.Abs(tolerance), true, true);

        /// <summary>
        /// Zero limits, neither in use.
        /// </summary>
        public static SetToleranceDeviation CreateUnset() => new SetToleranceDeviation(0, 0, false, false);

        public new double Upper
        {
            // Reads through Values rather than the fields, so an overriding subclass is honoured.
            get => Values.Upper;
            // The current Lower, UseLower and UseUpper are passed back unchanged, so only Upper
            // can differ.
            set => Apply(Lower, value, UseLower, UseUpper);
        }

        public new double Lower
        {
            get => Values.Lower;
            set => Apply(value, Upper, UseLower, UseUpper);
        }

        public new bool UseUpper
        {
            get => Values.UseUpper;
            set => Apply(Lower, Upper, UseLower, value);
        }

        public new bool UseLower
        {
            get => Values.UseLower;
            set => Apply(Lower, Upper, value, UseUpper);
        }

        /// <summary>
        /// Stores the values and raises PropertyChanged for each one that changed.
        /// </summary>
        protected virtual void Apply(double lower, double upper, bool useLower, bool useUpper)
        {
            // Changes are found before anything is stored, and events are raised after all four
            // values are set. Handlers therefore see a consistent state, and a value set to its
            // current value raises nothing.
            var changed = new List<string>();
            if (!_lower.Equals(lower)) changed.Add(nameof(Lower));
            if (!_upper.Equals(upper)) changed.Add(nameof(Upper));
            if (_useLower != useLower) changed.Add(nameof(UseLower));
            if (_useUpper != useUpper) changed.Add(nameof(UseUpper));
            _lower = lower;
            _upper = upper;
            _useLower = useLower;
            _useUpper = useUpper;
            changed.ForEach(name => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)));
        }

        public virtual event PropertyChangedEventHandler PropertyChanged;
    }
}
