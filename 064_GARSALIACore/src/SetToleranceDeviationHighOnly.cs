using System.ComponentModel;

namespace GARSALIA.Core
{
    /// <summary>
    /// The upper side of another deviation, with no lower limit. It keeps no values of its own:
    /// reads, writes and change events all go to the wrapped deviation.
    /// </summary>
    [Blur("SetToleranceDeviationHighOnly")]
    public class SetToleranceDeviationHighOnly : SetToleranceDeviation
    {
        private readonly SetToleranceDeviation _source;

        public SetToleranceDeviationHighOnly(SetToleranceDeviation source) : base(0, 0, false, false)
        {
            _source = source;
        }

        protected SetToleranceDeviationHighOnly(BlurSerializer s) : base(0, 0, false, false)
        {
            _source = (SetToleranceDeviation)s.ReadObject();
        }

        public override void Serialize(BlurSerializer s)
        {
            s.Write(_source);
        }

        protected override (double Lower, double Upper, bool UseLower, bool UseUpper) Values =>
            (_source.Lower, _source.Upper, false, _source.UseUpper);

        /// <summary>
        /// Only the upper limit and its flag reach the wrapped deviation; the lower side stays as
        /// it is there.
        /// </summary>
        protected override void Apply(double lower, double upper, bool useLower, bool useUpper)
        {
            _source.Upper = upper;
            _source.UseUpper = useUpper;
        }

        public override event PropertyChangedEventHandler PropertyChanged
        {
            add => _source.PropertyChanged += value;
            remove => _source.PropertyChanged -= value;
        }
    }
}
