namespace GARSALIA.Core
{
    /// <summary>
    /// A colour stop: a value on the colour map and the colours on both sides of it.
    /// </summary>
    [Blur("WorkingColorStop")]
    public class WorkingColorStop : IBlurSerializable
    {
        private double _value;

        public WorkingColorStop(double value, StopColor stopColor)
        {
            _value = value;
            StopColor = stopColor;
        }

        protected WorkingColorStop(BlurSerializer s)
        {
            _value = s.ReadDouble();
            StopColor = (StopColor)s.ReadObject();
        }

        public void Serialize(BlurSerializer s)
        {
            s.Write(_value);
            s.Write(StopColor);
        }

        /// <summary>Raised when the value changes.</summary>
        public event EventHandler Changed;

        public double Value
        {
            get => _value;
            set
            {
                if (_value.Equals(value)) return;
                _value = value;
                Changed?.Invoke(this, EventArgs.Empty);
            }
        }

        public StopColor StopColor { get; }

        /// <summary>Compares stops by value and both colours.</summary>
        public static IEqualityComparer<WorkingColorStop> ValueStopColorComparer { get; } = new ValueAndColorComparer();

        public WorkingColorStop MakeCopy() => new WorkingColorStop(_value, StopColor.MakeCopy());

        /// <summary>A stop at +infinity with the given colours, standing for a high limit that cannot be computed.</summary>
        public static WorkingColorStop CreateInvalidHighLimit(EndStopColor color) => new WorkingColorStop(double.PositiveInfinity, color);

        /// <summary>A stop at -infinity with the given colours, standing for a low limit that cannot be computed.</summary>
        public static WorkingColorStop CreateInvalidLowLimit(EndStopColor color) => new WorkingColorStop(double.NegativeInfinity, color);

        public override string ToString() => $"{_value}: {StopColor?.Below} | {StopColor?.Above}";

        private sealed class ValueAndColorComparer : IEqualityComparer<WorkingColorStop>
        {
            public bool Equals(WorkingColorStop x, WorkingColorStop y) =>
                ReferenceEquals(x, y) || x != null && y != null && x.Value.Equals(y.Value) && x.StopColor.HasSameColors(y.StopColor);

            public int GetHashCode(WorkingColorStop obj) => obj.Value.GetHashCode();
        }
    }
}
