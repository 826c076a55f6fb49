/*
 * Converts between System.Drawing colors and WPF media colors for bindings, delegating each
 * direction to a ColorService.Convert overload.
 */
using System;
using System.Globalization;
using System.Windows.Media;
using System.Windows.Data;
using UI.WpfCore.Services;
using XAMLMarkupExtensions.Base;
using DrawingColor = System.Drawing.Color;

namespace UI.WpfCore.Converters.ColorConverters
{
    public class DrawingColorToMediaColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return GetColor(value);
        }

        public static Color GetColor(object value)
        {
            if (value is DrawingColor drawingColor)
            {
                return UI.WpfCore.Services.ColorService.Convert(drawingColor);
            }
            // Input that is not a drawing color, including null, yields the default media Color,
            // with all channels zero, which is transparent black.
            return new Color();
        }

       
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
           if(value is Color mediaColor)
            {
                return UI.WpfCore.Services.ColorService.Convert(mediaColor);
            }
            // Input that is not a media color yields the default drawing color, which equals
            // Color.Empty.
            return new DrawingColor();
        }
    }
}
