/*
 * Reports whether a bound SelectionToolMode equals the tool named by the converter parameter
 * (Single, Poly, Translate or Rotate), giving one boolean per name.
 */
using System.Globalization;
using System.Windows.Data;
using UI.Interfaces;

namespace UI.Navigation.Wpf.Converters;

public class SelectToolConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // A non-enum or null value becomes a null mode, which equals no tool, so the result is
        // false.
        SelectionToolMode? mode = value as SelectionToolMode?;
        String p = parameter as string;

        // Poly with parameter "Poly" returns true; Translate with "Rotate" returns false, and so
        // does any parameter that is not a string.
        if (mode == SelectionToolMode.Single && p == "Single")
        {
            return true;
        }
        else if (mode == SelectionToolMode.Poly && p == "Poly")
        {
            return true;
        }
        else if (mode == SelectionToolMode.Translate && p == "Translate")
        {
            return true;
        }
        else if (mode == SelectionToolMode.Rotate && p == "Rotate")
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // ConvertBack throws, so two-way bindings fail when they write back.
        throw new NotImplementedException();
    }
}
