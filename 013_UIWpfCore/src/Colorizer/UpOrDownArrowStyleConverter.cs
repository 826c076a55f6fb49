/*
 * Chooses one of three styles set in XAML from a stop color picker's arrow direction. Up and down
 * map to their own styles, and any value that is not a StopColorPickerVm, including null, gets
 * Invalid. An unknown direction throws.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using UI.BusinessLogic.ViewModels.Dialogs.CustomColorizerStyles;

namespace UI.WpfCore.Colorizer;

public class UpOrDownArrowStyleConverter : DependencyObject, IValueConverter
{
    public Style PointsUp { get; set; }
    public Style PointsDown { get; set; }
    public Style Invalid { get; set; }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return value is not StopColorPickerVm c ? Invalid : c.ColorPickerArrowDirection switch
        {
            ColorPickerArrowDirection.Up => PointsUp,
            ColorPickerArrowDirection.Down => PointsDown,
            _ => throw new ArgumentOutOfRangeException()
        };
    }

    /// <summary>
    /// One-way only: converting back always throws NotSupportedException.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
