/*
 * Stores the two warning offsets, serializes them upper first and then lower, and raises
 * PropertyChanged from a setter only when its value really changes. Set copies through those
 * setters so listeners hear each change, while MakeCopy and the constructors assign the fields
 * directly and raise nothing.
 */
using System.ComponentModel;

namespace GARSALIA.Core
{
    /// <summary>
    /// Offsets of the warning stops inward from the tolerance limits: the high warning is at upper tolerance minus
    /// <see cref="UpperOffset"/>, the low warning at lower tolerance plus <see cref="LowerOffset"/>.
    /// </summary>
    [Blur("WarningStopValueSettings")]
    public class WarningStopValueSettings : IBlurSerializable, INotifyPropertyChanged
    {
        private double _upperOffset;
        private double _lowerOffset;

        public WarningStopValueSettings(double upperOffset = 0, double lowerOffset = 0)
        {
            _upperOffset = upperOffset;
            _lowerOffset = lowerOffset;
        }

        /// <summary>
        /// Reads must follow the order Serialize writes, upper then lower, or the two offsets swap.
        /// </summary>
        protected WarningStopValueSettings(BlurSerializer s)
        {
            _upperOffset = s.ReadDouble();
            _lowerOffset = s.ReadDouble();
        }

        public void Serialize(BlurSerializer s)
        {
            s.Write(_upperOffset);
            s.Write(_lowerOffset);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public double UpperOffset
        {
            get => _upperOffset;
            set
            {
                // double.Equals treats NaN as equal to NaN, so assigning NaN twice raises one
                // event, not two.
                if (_upperOffset.Equals(value)) return;
                _upperOffset = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(UpperOffset)));
            }
        }

        public double LowerOffset
        {
            get => _lowerOffset;
            set
            {
                if (_lowerOffset.Equals(value)) return;
                _lowerOffset = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(LowerOffset)));
            }
        }

        /// <summary>
        /// The copy shares no event subscribers with this instance.
        /// </summary>
        public WarningStopValueSettings MakeCopy() => new WarningStopValueSettings(_upperOffset, _lowerOffset);

        public void Set(WarningStopValueSettings other)
        {
            // Going through the properties raises one event for each offset that differs, and none
            // for an offset that is already equal.
            UpperOffset = other.UpperOffset;
            LowerOffset = other.LowerOffset;
        }
    }
}
