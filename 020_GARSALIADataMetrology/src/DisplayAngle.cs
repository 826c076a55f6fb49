/*
 * Holds an optional angle for display. It is formatted with the formatter's angle decimals and
 * rounding mode, and an unset value shows as an empty string.
 */
namespace GARSALIA.Data.Metrology
{
    public class DisplayAngle : DisplayTypeBase
    {
        public double? Value;

        public DisplayAngle(IDisplayFormatter displayFormatter) : base(displayFormatter)
        {
            Value = null;
        }

        public DisplayAngle(double displayAngle, IDisplayFormatter displayFormatter) : base(displayFormatter)
        {
            Value = displayAngle;
        }

        public string DisplayValue
        {
            get
            {
                if (!Value.HasValue)
                    return string.Empty;
                return GetFormattedString(Value.Value, DisplayFormatter.AngleDecimalsDisplayed, DisplayFormatter.RoundingMode);
            }
        }
    }
}
