/*
 * Base for 3-vector display wrappers, including DisplayCoordinate defined below. It formats x, y,
 * z and the magnitude with the length decimals and rounding mode. An invalid vector gives empty
 * strings.
 */
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology
{
    public abstract class DisplayVectorBase : DisplayTypeBase
    {
        public NVector3 Value;

        protected DisplayVectorBase(IDisplayFormatter displayFormatter) : base(displayFormatter)
        {
            // Invalid marks "no value" here, because NVector3 is checked with IsValid rather than
            // compared to null.
            Value = NVector3.Invalid;
        }

        public string DisplayValue
        {
            get
            {
                // Joins the components into a tuple. An invalid vector gives "(, , )".
                return $"({DisplayValueX}, {DisplayValueY}, {DisplayValueZ})";
            }
        }

        public string DisplayValueX
        {
            get
            {
                return Value.IsValid() ? GetFormattedString(Value.x, DisplayFormatter.LengthDecimalsDisplayed, DisplayFormatter.RoundingMode) : string.Empty;
            }
        }

        public string DisplayValueY
        {
            get
            {
                return Value.IsValid() ? GetFormattedString(Value.y, DisplayFormatter.LengthDecimalsDisplayed, DisplayFormatter.RoundingMode) : string.Empty;
            }
        }

        public string DisplayValueZ
        {
            get
            {
                return Value.IsValid() ? GetFormattedString(Value.z, DisplayFormatter.LengthDecimalsDisplayed, DisplayFormatter.RoundingMode) : string.Empty;
            }
        }

        public string DisplayValueMag
        {
            get
            {
                // The magnitude comes from Length. For example, (3, 4, 0) gives 5 before
                // formatting.
                return Value.IsValid() ? GetFormattedString(Value.Length(), DisplayFormatter.LengthDecimalsDisplayed, DisplayFormatter.RoundingMode) : string.Empty;
            }
        }
    }

    /// <summary>
    /// A DisplayVectorBase for coordinates. It formats them with the length decimals.
    /// </summary>
    public class DisplayCoordinate : DisplayVectorBase
    {
        public DisplayCoordinate(IDisplayFormatter displayFormatter) : base(displayFormatter)
        { }

        public DisplayCoordinate(NVector3 displayCoordinate, IDisplayFormatter displayFormatter) : base(displayFormatter)
        {
            Value = displayCoordinate;
        }
    }
}
