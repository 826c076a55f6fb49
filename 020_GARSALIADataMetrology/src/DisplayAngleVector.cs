/*
 * Formats the three components of an NAngleVector as angles, using the formatter's angle decimals
 * and rounding mode. Each component is formatted on its own and then joined into a tuple string.
 */
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology
{
    public class DisplayAngleVector : DisplayTypeBase
    {
        public NAngleVector Value;

        public DisplayAngleVector(IDisplayFormatter displayFormatter) : base(displayFormatter)
        {
            Value = null;
        }

        public DisplayAngleVector(NAngleVector displayAngleVector, IDisplayFormatter displayFormatter) : base(displayFormatter)
        {
            Value = displayAngleVector;
        }

        public string DisplayValue
        {
            get
            {
                // A null Value still yields the brackets and commas, as "(, , )", because each
                // component returns an empty string.
                return $"({DisplayValueFixedAngleRx}, {DisplayValueFixedAngleRy}, {DisplayValueFixedAngleRz})";
            }
        }

        public string DisplayValueFixedAngleRx
        {
            get
            {
                // Reads rX straight from Value with no unit conversion. DisplayTransform, by
                // contrast, passes its angles through a DisplayConverter.
                return Value != null ? GetFormattedString(Value.rX, DisplayFormatter.AngleDecimalsDisplayed, DisplayFormatter.RoundingMode) : string.Empty;
            }
        }

        public string DisplayValueFixedAngleRy
        {
            get
            {
                return Value != null ? GetFormattedString(Value.rY, DisplayFormatter.AngleDecimalsDisplayed, DisplayFormatter.RoundingMode) : string.Empty;
            }
        }

        public string DisplayValueFixedAngleRz
        {
            get
            {
                return Value != null ? GetFormattedString(Value.rZ, DisplayFormatter.AngleDecimalsDisplayed, DisplayFormatter.RoundingMode) : string.Empty;
            }
        }
    }
}
