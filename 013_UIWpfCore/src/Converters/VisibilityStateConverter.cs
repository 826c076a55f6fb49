using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using UI.Interfaces.Data;

namespace UI.WpfCore.Converters
{
    /// <summary>
    /// Converts a VisibilityState to a WPF Visibility: visible and partially visible items show,
    /// every other state (or a value that is no VisibilityState) collapses.
    /// </summary>
    public class VisibilityStateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is VisibilityState.Visible or VisibilityState.PartiallyVisible ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
