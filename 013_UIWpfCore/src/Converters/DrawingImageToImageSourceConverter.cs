using System;
using System.Globalization;
using System.Windows.Data;
using UI.WpfCore.Localization.TypeConverters;

namespace UI.WpfCore.Converters
{
    /// <summary>
    /// Shows a System.Drawing image (a screenshot's picture) in a WPF Image: the bitmap becomes a
    /// frozen BitmapSource; anything else shows nothing.
    /// </summary>
    public class DrawingImageToImageSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return new BitmapSourceTypeConverter().ConvertFrom(null, culture, value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
