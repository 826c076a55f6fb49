/*
 * Turns a string from a resource into a SolidColorBrush. It reads either a "#RRGGBB" or
 * "#AARRGGBB" hex value, or the exact name of a property on Colors. Input it cannot use gives an
 * empty SolidColorBrush rather than an error.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Windows.Media;

namespace UI.WpfCore.Localization.TypeConverters;

public class BrushConverter : TypeConverter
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
        var brush = new SolidColorBrush();
        // Input that is not a string returns the brush created above, unchanged.
        if (value is string cspec)
        {
            if (cspec.StartsWith("#"))
            {
                byte a1 = 255;
                byte r = 0;
                byte g = 0;
                byte b = 0;
                var index = 1;

                if (cspec.Length == 9)
                {
                    // With 9 characters the first pair is alpha; with 7 no alpha is read and A
                    // stays 255.
                    byte.TryParse(cspec.Substring(index, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out a1);
                    index += 2;
                }
                else if (cspec.Length != 7)
                {
                    // Hex strings of other lengths, such as "#FFF", are not read and give the
                    // empty brush.
                    return brush;
                }

                // A pair that fails to parse becomes 0; for example "#80FF0000" gives A=128,
                // R=255, G=0, B=0.
                byte.TryParse(cspec.Substring(index, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out r);
                byte.TryParse(cspec.Substring(index + 2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out g);
                byte.TryParse(cspec.Substring(index + 4, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out b);

                brush = new(new()
                {
                    A = a1, R = r, G = g, B = b
                });
            }
            else
            {
                // Names are compared case-sensitively, so "Red" matches but "red" falls through to
                // the empty brush.
                foreach (var info in typeof(Colors).GetProperties())
                {
                    if (info.Name == cspec)
                    {
                        brush = new((Color)info.GetValue(null, null));
                        break;
                    }
                }
            }
        }

        return brush;
    }
}
