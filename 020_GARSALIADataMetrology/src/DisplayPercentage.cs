/*
 * Holds an optional percentage for display. It always rounds to whole numbers and shows an unset
 * value as an empty string.
 */
namespace GARSALIA.Data.Metrology
{
    public class DisplayPercentage : DisplayTypeBase
    {
        public double? Value;

        public DisplayPercentage(IDisplayFormatter displayFormatter) : base(displayFormatter)
        {
            Value = null;
        }

        public DisplayPercentage(double displayPercentage, IDisplayFormatter displayFormatter) : base(displayFormatter)
        {
            Value = displayPercentage;
        }

        public string DisplayValue
        {
            get
            {
                if (!Value.HasValue)
                    return string.Empty;
                // Rounds to zero decimals using the formatter's rounding mode. For example, 12.5
                // becomes "12" with ToEven and "13" with AwayFromZero.
                return GetFormattedString(Value.Value, 0, DisplayFormatter.RoundingMode);
            }
        }
    }
}
