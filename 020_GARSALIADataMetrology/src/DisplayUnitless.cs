/*
 * Holds an optional unitless number for display, using the formatter's unitless decimals and
 * rounding mode. An unset value shows as an empty string.
 */
namespace GARSALIA.Data.Metrology
{
    public class DisplayUnitless : DisplayTypeBase
    {
        public double? Value;

        public DisplayUnitless(IDisplayFormatter displayFormatter) : base(displayFormatter)
        {
            Value = null;
        }

        public DisplayUnitless(double displayUnitless, IDisplayFormatter displayFormatter) : base(displayFormatter)
        {
            Value = displayUnitless;
        }

        public string DisplayValue
        {
            get
            {
                return Value.HasValue ? GetFormattedString(Value.Value, DisplayFormatter.UnitlessDecimalsDisplayed, DisplayFormatter.RoundingMode) : string.Empty;
            }
        }
    }
}
