/*
 * Three multi-binding converters shape a callout header from boolean flags: one picks corner
 * radii, one adds a left border and one builds a row label. For the first two, whether any flag is
 * true is the switch. The corner converter also reads a string parameter naming the edge and, for
 * "BOTTOM", an int rank passed as the last value.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;


namespace UI.WpfCore.Converters
{
    public class RegionalCalloutCornerRadiusConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType,
                              object parameter, CultureInfo culture)
        {
            // parameter must be non-null, since ToString is called on it directly.
            string param = parameter.ToString();
            if (values.Any(v => { return v is bool check && check; }))
            {
                // CornerRadius takes top-left, top-right, bottom-right, bottom-left, so this
                // rounds only the two top corners.
                if (param == "TOP")
                {
                    return new CornerRadius(3, 3, 0, 0);
                }
                if (param == "BOTTOM")
                {
                    var objRank = values.Last();
                    // rank is how many leading values to inspect. With [false, false, true, 2] the
                    // true lies past the rank, so only the bottom-left corner is rounded, while
                    // [true, false, 1] gives square corners. rank must not exceed the number of
                    // values.
                    if (objRank is int rank)
                    {
                        for (int i = 0; i < rank; i++)
                        {
                            var value = values[i];
                            if (value is bool expandedValue && expandedValue)
                            {
                                return new CornerRadius(0);
                            }
                        }
                        return new CornerRadius(0, 0, 0, 3);
                    }
                }
                // Any other parameter, or a last value that is not an int under "BOTTOM", gives
                // square corners.
                return new CornerRadius(0);
            }
            else
            {
                switch (param)
                {
                    case ("TOP"):
                        return new CornerRadius(3);
                    case ("BOTTOM"):
                        return new CornerRadius(0, 0, 3, 3);
                    case ("BL"):
                        return new CornerRadius(0, 0, 0, 3);
                    default:
                        return new CornerRadius(0, 0, 3, 0);
                }
            }

        }

        public object[] ConvertBack(object value, Type[] targetTypes,
                                    object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }


    }



    public class RegionalCalloutHeaderBorderConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType,
                              object parameter, CultureInfo culture)
        {
            if (values.Any(v => { return v is bool check && check; }))
            {
                // Thickness is left, top, right, bottom, so this is a one-unit left border only.
                return new Thickness(1, 0, 0, 0);
            }
            else
            {
                return new Thickness(0);
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes,
                                    object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }



    }

    


    public class CalloutMagRowLabelTextConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType,
                              object parameter, CultureInfo culture)
        {
            // If any of the first three values is not a bool, the label is empty.
            if (!(values[0] is bool xyz) || !(values[1] is bool xy) || !(values[2] is bool xz))
            {
                return "";
            }

            // All-true and all-false both give "Mag". Otherwise the first true flag picks the
            // letter and a second one widens it: xyz false, xy true and xz true gives "dYZ".
            if (xyz && xy && xz)
            {
                return "Mag";
            }
            if (xyz)
            {
                if (xy)
                {
                    return "dXY";
                }
                if (xz)
                {
                    return "dXZ";
                }
                return "dX";
            }
            if (xy)
            {
                if (xz)
                {
                    return "dYZ";
                }
                return "dY";
            }
            if (xz)
            {
                return "dZ";
            }
            return "Mag";

        }

        public object[] ConvertBack(object value, Type[] targetTypes,
                                    object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }



    }
}
