/*
 * Turns a four-number margin string, passed as the converter parameter, into a Thickness by
 * dividing each number by the bound double scale, so margins keep their on-screen size as the
 * scale changes.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;


namespace UI.Reporting.Wpf.Converters
{
    public class MarginScaleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is double)
            {
                var myDoubleValue = (double)value;
                var param = parameter as string;
                if (param != null)
                {
                    // Each comma-separated part goes through double.Parse, so a part that is not a
                    // number throws instead of falling back; e.g. "4,0,8,2" with scale 2 gives
                    // Thickness(2,0,4,1).
                    var args = param.Split(',').Select(double.Parse).ToArray();
                    if (args.Length == 4)
                    {
                        return new Thickness(ScaleMargin(args[0], myDoubleValue),
                            ScaleMargin(args[1], myDoubleValue),
                            ScaleMargin(args[2], myDoubleValue),
                            ScaleMargin(args[3], myDoubleValue));
                    }
                }
            }
            // Used when the value is not a double, the parameter is missing, or it does not hold
            // exactly four numbers.
            return new Thickness(1);
        }

        private static double ScaleMargin(double value, double scale)
        {
            // Zero stays zero even when scale is 0, which would otherwise give NaN; a non-zero
            // value divided by a zero scale gives infinity.
            return value == 0 ? 0.0 : value / scale;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
