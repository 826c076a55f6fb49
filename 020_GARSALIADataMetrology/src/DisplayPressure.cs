/*
 * Holds an optional pressure for display, using the formatter's pressure decimals and rounding
 * mode. An unset value shows as an empty string.
 */
namespace GARSALIA.Data.Metrology
{
    public class DisplayPressure : DisplayTypeBase
    {
        public double? Value;

        public DisplayPressure(IDisplayFormatter displayFormatter) : base(displayFormatter)
        {
            Value = null;
        }

        public DisplayPressure(double displayTemperature, IDisplayFormatter displayFormatter) : base(displayFormatter)
        {
            Value = displayTemperature;
        }

        public string DisplayValue
        {
            get
            {
                if (!Value.HasValue)
                    return string.Empty;
                return GetFormattedString(Value.Value, DisplayFormatter.PressureDecimalsDisplayed, DisplayFormatter.RoundingMode);
            }
        }
    }
}
