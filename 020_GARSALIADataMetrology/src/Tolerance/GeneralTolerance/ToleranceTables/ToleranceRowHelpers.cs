/*
 * Shared helpers for tolerance rows: range membership, wrapping a table cell as a tolerance,
 * converting cells to and from CSV text, and applying a unit conversion that leaves null cells
 * null.
 */
namespace GARSALIA.Data.Metrology.Tolerance.GeneralTolerance.ToleranceTables;

using System;
using System.Globalization;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Core.Tolerance;
using ToleranceFromNominalValue.InvalidTolerances;

public static class ToleranceRowHelpers
{
    /// <summary>
    /// Marks an empty cell in both directions; reading ignores case.
    /// </summary>
    private const string NullString = "NULL";

    public static bool IsNominalInNominalRange<TToleranceClass>(this IToleranceRow<TToleranceClass> row,
        double nominalValue) where TToleranceClass : Enum
    {
        return row.NominalRange.ValueInRange(nominalValue);
    }

    public static IToleranceDeviation CreateTolerance(double? tolerance)
    {
        if (tolerance == null)
            return ToleranceUnsetForNominalValue.Instance;

        return ToleranceDeviation.CreateSymmetric(tolerance.Value);
    }

    public static double? GetToleranceFromCsv(string commaSeparatedValue)
    {
        if (commaSeparatedValue.ToUpper() == NullString)
            return null;

        // The invariant culture keeps '.' as the decimal point, so row text parses the same under
        // any system locale; text that does not parse throws with the value in the message.
        if (double.TryParse(commaSeparatedValue, NumberStyles.Any, CultureInfo.InvariantCulture, out var value))
            return value;

        throw new InvalidOperationException(commaSeparatedValue + " is not valid.");
    }

    private static string GetStringFromValue(this double? value)
    {
        if (value == null)
            return NullString;

        return value.Value.ToString(CultureInfo.InvariantCulture);
    }

    public static string GetCsvStrings<TToleranceClass>(this IToleranceRow<TToleranceClass> row)
        where TToleranceClass : Enum
    {
        var values = row.GetCSV().Select(GetStringFromValue);
        // Joined with ", ", which CreateFromCsv splits on commas and trims back.
        return String.Join(", ", values);
    }

    public static double? Convert(Func<double, double> convert, double? value)
    {
        if (value == null)
            return null;

        return Convert(convert, value.Value);
    }

    public static double Convert(Func<double, double> convert, double value)
    {
        return convert(value);
    }
}
