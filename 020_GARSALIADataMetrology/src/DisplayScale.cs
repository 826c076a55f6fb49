/*
 * Holds an optional scale factor for display, using the formatter's scale decimals and rounding
 * mode. An unset value shows as an empty string.
 */
namespace GARSALIA.Data.Metrology
{
    public class DisplayScale : DisplayTypeBase
    {
        public double? Value;

        public DisplayScale(IDisplayFormatter displayFormatter) : base(displayFormatter)
        {
            Value = null;
        }

        public DisplayScale(double displayScale, IDisplayFormatter displayFormatter) : base(displayFormatter)
        {
            Value = displayScale;
        }

        public string DisplayValue
        {
            get
            {
                if (!Value.HasValue)
                    return string.Empty;
                return GetFormattedString(Value.Value, DisplayFormatter.ScaleDecimalsDisplayed, DisplayFormatter.RoundingMode);
            }
        }
    }
}
