using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace UI.WpfCore.Converters
{
    /// <summary>
    /// converts a color to a high contrast version of the primary foreground brush
    /// </summary>
    public class ForegroundContrastConverter : IValueConverter
    {
        /// <summary>
        /// does the converting for any class that uses this converter
        /// </summary>
        /// <param name="value"></param>
        /// <param name="foregroundResource"></param>
        /// <returns></returns>
        public static object ConvertedObject(object value, string foregroundResource)
        {
            Color col;

            // Accepts either a solid brush or a bare colour; anything else, including null, falls
            // back to the named foreground resource.
            if (value is SolidColorBrush brush)
            {
                col = brush.Color;
            }
            else if (value is Color color)
            {
                col = color;
            }
            else
            {
                return Application.Current.TryFindResource(foregroundResource);
            }

            // A fully transparent colour has no visible background to contrast against, so the
            // themed foreground is used instead.
            if(col.A == 0)
            {
                return Application.Current.TryFindResource(foregroundResource);
            }

            // gives relative luminance of r, g and b
            // black if more than 50% luminance, otherwise white
            return (0.2126 * col.ScR) + (0.7152 * col.ScG) + (0.0722 * col.ScB) < 0.5 ? Color.FromRgb(255, 255, 255) : Color.FromRgb(0, 0, 0);
        }

        /// <summary>
        /// converts a color to a high contrast version of the primary foreground brush
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            // Uses the resource key PrimaryForeground for the fallback, unlike the
            // PrimaryForegroundBrush default used by the viewbox builder.
            return ConvertedObject(value, "PrimaryForeground");
        }

        /// <summary>
        /// unused.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        /// <exception cref="NotImplementedException"></exception>
        public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }
    }
}
