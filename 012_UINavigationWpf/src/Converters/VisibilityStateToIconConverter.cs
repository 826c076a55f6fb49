/*
 * Picks an icon for a VisibilityState by looking up a named resource in the application's
 * resources. Values that are not a VisibilityState get the blank template.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using UI.Interfaces.Data;

namespace UI.Navigation.Wpf.Converters;

public class VisibilityStateToIconConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        VisibilityState state;

        if (value is VisibilityState)
        {
            state = (VisibilityState)value;
        }
        else
        {
            // FindResource throws if a key is missing from the application resources, so every key
            // used here must exist there.
            return Application.Current.FindResource("BlankControlTemplate");
        }

        switch (state)
        {
            case VisibilityState.AncestorHidden:
                return Application.Current.FindResource("AncestorHiddenTreeIcon");

            case VisibilityState.HiddenExplicit:
            // Both hidden variants share one icon, just as they share one tooltip in
            // VisibilityStateToTooltipConverter.
            case VisibilityState.HiddenUnfit:
                return Application.Current.FindResource("HiddenTreeIcon");

            case VisibilityState.Visible:
                return Application.Current.FindResource("VisibleIcon");

            // VisibleDisabled shows the same blank template as input that is not a state.
            case VisibilityState.VisibleDisabled:
                return Application.Current.FindResource("BlankControlTemplate");

            // A state with no case here throws instead of showing a blank icon, so new enum
            // members need a case.
            default:
                throw new NotImplementedException();
        }
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
