/*
 * Translates the application's SelectionMode into the WPF SelectionMode of the same name, and
 * back. Extended, Multiple and Single map name for name in both directions, so a round trip
 * returns the value it started with.
 */
using System.Globalization;
using System.Windows.Data;
using SelectionMode = UI.Interfaces.Data.SelectionMode;

namespace UI.Navigation.Wpf.Converters;

public class SelectionModeConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // The unboxing cast throws on null or on any other type, because no fallback exists for
        // those inputs.
        var mode = (SelectionMode)value;
        System.Windows.Controls.SelectionMode result;

        switch (mode)
        {
            case SelectionMode.Extended:
                result = System.Windows.Controls.SelectionMode.Extended;
                break;
            case SelectionMode.Multiple:
                result = System.Windows.Controls.SelectionMode.Multiple;
                break;
            case SelectionMode.Single:
                result = System.Windows.Controls.SelectionMode.Single;
                break;
            // Any other enum value falls back to Multiple.
            default:
                result = System.Windows.Controls.SelectionMode.Multiple;
                break;
        }

        return result;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        var mode = (System.Windows.Controls.SelectionMode)value;
        SelectionMode result;

        switch (mode)
        {
            case System.Windows.Controls.SelectionMode.Extended:
                result = SelectionMode.Extended;
                break;
            case System.Windows.Controls.SelectionMode.Multiple:
                result = SelectionMode.Multiple;
                break;
            case System.Windows.Controls.SelectionMode.Single:
                result = SelectionMode.Single;
                break;
            // This uses the same Multiple fallback, so an unlisted source value does not
            // round-trip: it comes back as Multiple.
            default:
                result = SelectionMode.Multiple;
                break;
        }

        return result;
    }
}
