using System;
using System.Globalization;
using System.Windows.Data;

namespace UI.WpfCore.Converters
{
    /// <summary>
    /// Turns a callout's position relative to its pane (0..1) into a canvas coordinate: values are the relative
    /// position, the pane's size and the callout's size along the same axis. The callout is kept inside the pane.
    /// </summary>
    public class CalloutRelativePositionConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length < 3 || values[0] is not double relative || values[1] is not double paneSize ||
                values[2] is not double ownSize || double.IsNaN(relative) || double.IsInfinity(relative))
            {
                return 0.0;
            }

            return Math.Max(0.0, Math.Min(relative * paneSize, paneSize - ownSize));
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
