/*
 * Converts a bound construction view model into a Visibility: the element is shown only when the
 * construction's actual behavior offers at least one selectable construction method, and any other
 * value, including null, collapses it.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.ViewModels.Toys;

namespace UI.Navigation.Wpf.Converters;

public class ActionConstructionMethodVisibilityConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // The cast assumes the toy of any IConstructionToyVmBase is a Construction. Otherwise
        // this throws instead of collapsing.
        if (value is not IConstructionToyVmBase actionVmBase
            || !((Construction)actionVmBase.GetToy()).GetActualBehavior().SelectableConstructionMethods.Any())
        {
            // The short-circuiting || means the cast runs only after the type test has matched.
            return Visibility.Collapsed;
        }

        return Visibility.Visible;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // ConvertBack throws, so only one-way bindings can use this converter.
        throw new NotImplementedException();
    }
}
