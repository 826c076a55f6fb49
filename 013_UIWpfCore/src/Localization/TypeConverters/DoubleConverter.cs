/*
 * Parses a string into a double using the given culture. Input that is not a string gives NaN.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace UI.WpfCore.Localization.TypeConverters;

public class DoubleConverter : TypeConverter
{
    public override bool CanConvertFrom(
        ITypeDescriptorContext context,
        Type sourceType)
    {
        return sourceType == typeof(string);
    }

    public override object ConvertFrom(
        ITypeDescriptorContext context,
        CultureInfo culture,
        object value)
    {
        var result = double.NaN;
        if (value is string)
        {
            // A string that fails to parse gives 0, not NaN, because TryParse overwrites result.
            double.TryParse((string)value, NumberStyles.Any, culture, out result);
        }

        return result;
    }
}
