/*
 * Formats the three components of an NProjectedAngles as angles, using the formatter's angle
 * decimals and rounding mode. A missing value gives empty components.
 */
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology
{
    public class DisplayProjectedAngles : DisplayTypeBase
    {
        /// <summary>
        /// Because the field is readonly, it can only be set by a constructor. To change the value,
        /// create a new instance.
        /// </summary>
        public readonly NProjectedAngles Value;

        public DisplayProjectedAngles(IDisplayFormatter displayFormatter) : base(displayFormatter)
        {
            Value = null;
        }

        public DisplayProjectedAngles(NProjectedAngles dispProjectedAngles, IDisplayFormatter displayFormatter) : base(displayFormatter)
        {
            Value = dispProjectedAngles;
        }

        public string DisplayValue
        {
            get
            {
                // A null Value gives "(, , )" because each component falls back to an empty
                // string.
                return $"({DisplayValueRx}, {DisplayValueRy}, {DisplayValueRz})";
            }
        }

        public string DisplayValueRx
        {
            get
            {
                return Value != null ? GetFormattedString(Value.rX, DisplayFormatter.AngleDecimalsDisplayed, DisplayFormatter.RoundingMode) : string.Empty;
            }
        }

        public string DisplayValueRy
        {
            get
            {
                return Value != null ? GetFormattedString(Value.rY, DisplayFormatter.AngleDecimalsDisplayed, DisplayFormatter.RoundingMode) : string.Empty;
            }
        }

        public string DisplayValueRz
        {
            get
            {
                return Value != null ? GetFormattedString(Value.rZ, DisplayFormatter.AngleDecimalsDisplayed, DisplayFormatter.RoundingMode) : string.Empty;
            }
        }
    }
}
