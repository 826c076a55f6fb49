/*
 * Builds the display label for a tolerance deviation. The instance method reads the deviation's
 * use flags, bounds and display strings and passes them to the static overload, which picks a
 * label form from which bounds are active and how they relate.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Tolerance.Label;
using UI.Interfaces.UI;

namespace UI.BusinessLogic.Helpers
{
    public class ToleranceDeviationLabelFactory : IToleranceLabelFactory
    {
        private readonly IToleranceDeviation _deviation;
        private readonly IConvertDoubleToDisplayString _doubleDisplayFactory;

        public ToleranceDeviationLabelFactory(IToleranceDeviation deviation, IConvertDoubleToDisplayString doubleDisplayFactory)
        {
            this._deviation = deviation;
            this._doubleDisplayFactory = doubleDisplayFactory;
        }

        public string CreateToleranceLabel()
        {
            var useUpper = this._deviation.UseUpper;
            var useLower = this._deviation.UseLower;
            var lowerValue = this._deviation.Lower;
            var upperValue = this._deviation.Upper;
            var inDisplayUpper = this._doubleDisplayFactory.ConvertValueToDisplay(upperValue);
            var inDisplayLower = this._doubleDisplayFactory.ConvertValueToDisplay(lowerValue);
            // High-only is decided by the concrete type SetToleranceDeviationHighOnly, not by the
            // use flags.
            var isHighOnlyTolerance = (this._deviation is SetToleranceDeviationHighOnly);

            return CreateToleranceLabel(useUpper, upperValue, inDisplayUpper,  useLower, lowerValue, inDisplayLower,
                isHighOnlyTolerance);
        }

        public static string CreateToleranceLabel(
            bool useUpper, double upper, string inDisplayUpper, 
            bool useLower, double lower, string inDisplayLower,
            bool isHighOnlyTolerance)
        {
            if (!useUpper && !useLower)
            {
                return DisplayTypeBase.NullText;
            }

            // A plus sign is added only for a positive raw value; a zero or negative value keeps
            // its display text unchanged, and a null display text in that case becomes empty.
            var upperWithSign = (upper > 0) ? "+" + inDisplayUpper : inDisplayUpper ?? "";

            if (useUpper && !useLower)
            {
                return isHighOnlyTolerance ? inDisplayUpper ?? "" : "-∞ / " + upperWithSign;
            }

            var lowerWithSign = (lower > 0) ? "+" + inDisplayLower : inDisplayLower ?? "";

            if (useUpper)
            {
                // With both bounds active, upper 0.05 and lower -0.05 give "± " plus the upper
                // text, equal bounds print the lower text twice, and otherwise lower and upper are
                // joined, as in "-0.02 / +0.05".
                if (upper.IsEqualWithinTolerance(-1 * lower))
                {
                    return "± " + inDisplayUpper;
                }

                if (upper.IsEqualWithinTolerance(lower))
                {
                    return lowerWithSign + " / " + lowerWithSign;
                }
                return lowerWithSign + " / " + upperWithSign;
            }

            return lowerWithSign + " / +∞";
        }
    }
}
