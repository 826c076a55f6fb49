/*
 * Parses a comma-separated string into a Thickness. One value sets all four sides. Two values give
 * left/right and top/bottom. Four values give left, top, right and bottom.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;

namespace UI.WpfCore.Localization.TypeConverters;

public class ThicknessConverter : TypeConverter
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
        var result = new Thickness();
        var left = 0.0;
        var top = 0.0;
        var right = 0.0;
        var bottom = 0.0;

        if (value is string)
        {
            // The split is on commas no matter what the culture is, so with a decimal-comma
            // culture "1,5" is read as two values.
            var parts = ((string)value).Split(",".ToCharArray());
            switch (parts.Length)
            {
                case 1:
                    double.TryParse(parts[0], NumberStyles.Any, culture, out left);
                    result = new(left);
                    break;

                case 2:
                    double.TryParse(parts[0], NumberStyles.Any, culture, out left);
                    double.TryParse(parts[1], NumberStyles.Any, culture, out top);
                    // For example "5,10" gives left 5, top 10, right 5 and bottom 10.
                    result = new(left, top, left, top);
                    break;

                case 4:
                    double.TryParse(parts[0], NumberStyles.Any, culture, out left);
                    double.TryParse(parts[1], NumberStyles.Any, culture, out top);
                    double.TryParse(parts[2], NumberStyles.Any, culture, out right);
                    double.TryParse(parts[3], NumberStyles.Any, culture, out bottom);
                    result = new(left, top, right, bottom);
                    // Three, five or more parts match no case and leave a zero thickness; a part
                    // that fails to parse becomes 0.
                    break;
            }
        }

        return result;
    }
}
