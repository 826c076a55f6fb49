/*
 * Holds an optional time for display, using the formatter's time decimals and rounding mode. An
 * unset value shows as an empty string.
 */
namespace GARSALIA.Data.Metrology
{
    public class DisplayTime : DisplayTypeBase
    {
        public double? Value;

        public DisplayTime(IDisplayFormatter displayFormatter) : base(displayFormatter)
        {
            Value = null;
        }

        public DisplayTime(double displayTime, IDisplayFormatter displayFormatter) : base(displayFormatter)
        {
            Value = displayTime;
        }

        public string DisplayValue
        {
            get
            {
                return Value.HasValue ? GetFormattedString(Value.Value, DisplayFormatter.TimeDecimalsDisplayed, DisplayFormatter.RoundingMode) : string.Empty;
            }
        }
    }
}
