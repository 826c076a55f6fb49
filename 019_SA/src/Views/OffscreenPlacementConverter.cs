/*
 * Shifts a Point up and left by the number given as the converter parameter; for example, (100,
 * 50) with "20" becomes (80, 30). Non-Point values and non-string parameters pass through
 * unchanged. Parsing uses the current culture, and converting back is unsupported.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace SA.Views
{
    public class OffscreenPlacementConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is Point)
            {
                Point point = (Point)value;
                if (parameter is string)
                {
                    return new Point(point.X - double.Parse(parameter as string), point.Y - double.Parse(parameter as string));
                }
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
