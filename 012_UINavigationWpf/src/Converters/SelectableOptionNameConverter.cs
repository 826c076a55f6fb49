using System.Globalization;
using System.Windows.Data;

namespace UI.Navigation.Wpf.Converters;

/// <summary>
/// Names an option of a selectable value by the value's own namer: the first binding is the
/// option, the second the selectable value's GenericOptionName.
/// </summary>
public class SelectableOptionNameConverter : IMultiValueConverter
{
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        // Without a namer (or while the bindings are still unset) the option shows as itself.
        if (values.Length > 1 && values[0] != null && values[1] is Func<object, string> namer)
        {
            return namer(values[0]);
        }
        return values.Length > 0 ? values[0]?.ToString() : string.Empty;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
        // One-way only: a name does not map back to its option.
        throw new NotSupportedException();
    }
}
