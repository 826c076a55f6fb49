/*
 * Holds an optional temperature for display, using the formatter's temperature decimals and
 * rounding mode. An unset value shows as an empty string.
 */
namespace GARSALIA.Data.Metrology
{
    public class DisplayTemperature : DisplayTypeBase
    {
        public double? Value;

        public DisplayTemperature(IDisplayFormatter displayFormatter) : base(displayFormatter)
        {
            Value = null;
        }

        public DisplayTemperature(double displayTemperature, IDisplayFormatter displayFormatter) : base(displayFormatter)
        {
            Value = displayTemperature;
        }

        public string DisplayValue
        {
            get
            {
                if (!Value.HasValue)
                    return string.Empty;
                return GetFormattedString(Value.Value, DisplayFormatter.TemperatureDecimalsDisplayed, DisplayFormatter.RoundingMode);
            }
        }
    }
}
