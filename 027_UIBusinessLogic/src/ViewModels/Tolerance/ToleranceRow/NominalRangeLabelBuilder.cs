/*
 * Turns a nominal range into a localized label such as over a value, up to a value or both,
 * converting each bound to display units and rounding it to two significant digits.
 */
using GARSALIA.Core.Tolerance;
using GARSALIA.Data.Metrology.Tolerance.GeneralTolerance.ToleranceTables;

using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Tolerance.ToleranceRow;

/// <summary>
/// Build wordy label for nominal range.
/// </summary>
public static class NominalRangeLabelBuilder
{
    public static string Create(INominalRange nominalRange, Func<double, double?> buildingToDisplay)
    {
        string ToDisplay(double value)
        {
            // Value throws InvalidOperationException when the conversion returns null.
            var displayValue = buildingToDisplay(value).Value.RoundToSignificantDigits(2);
            return displayValue.ToString();
        }

        // Cases are tested in order and the first matching type wins; any other range type throws
        // NotImplementedException.
        return nominalRange switch
        {
            AllValues => Strings.NominalRangeLabelBuilder_Create_all_values,
            OverValue overValue => string.Format(Strings.NominalRangeLabelBuilder_Create_over__0_, ToDisplay(overValue.Low)),
            UpToValue upToValue => string.Format(Strings.NominalRangeLabelBuilder_Create_up_to__0_, ToDisplay(upToValue.High)),
            NominalRange value => string.Format(Strings.NominalRangeLabelBuilder_Create_over__0__up_to__1_,
                ToDisplay(value.Low), ToDisplay(value.High)),
            _ => throw new NotImplementedException(),
        };
    }

    private static double RoundToSignificantDigits(this double d, int digits)
    {
        // Log10 of zero is negative infinity, so zero is returned directly.
        if (d == 0)
        {
            return 0;
        }

        // Scale is the power of ten just above the magnitude, so rounding d/scale to two decimals
        // keeps two significant digits: for 123.456 the scale is 1000, 0.123456 rounds to 0.12,
        // giving 120; for 0.0456 the scale is 0.1, giving 0.046.
        var scale = Math.Pow(10, Math.Floor(Math.Log10(Math.Abs(d))) + 1);
        return scale * Math.Round(d / scale, digits);
    }
}
