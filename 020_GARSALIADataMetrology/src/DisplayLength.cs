/*
 * Holds an optional length for display, using the formatter's length decimals and rounding mode.
 * An unset value shows as an empty string.
 */
namespace GARSALIA.Data.Metrology
{
    public class DisplayLength : DisplayTypeBase
    {
        public double? Value;

        public DisplayLength(IDisplayFormatter displayFormatter) : base(displayFormatter)
        {
            Value = null;
        }

        public DisplayLength(double displayLength, IDisplayFormatter displayFormatter) : base(displayFormatter)
        {
            Value = displayLength;
        }

        public string DisplayValue
        {
            get
            {
                if (!Value.HasValue)
                    return string.Empty;
                return GetFormattedString(Value.Value, DisplayFormatter.LengthDecimalsDisplayed, DisplayFormatter.RoundingMode);
            }
        }
    }
}
