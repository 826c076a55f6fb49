/*
 * Picks the localized tooltip text for a VisibilityState, using the same groupings as
 * VisibilityStateToIconConverter. Unlike that converter, it returns an empty string and never
 * throws, both for states it has no case for and for input that is not a state.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.Navigation.Wpf.Converters;

public class VisibilityStateToTooltipConverter : IValueConverter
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
            return string.Empty;
        }

        switch (state)
        {
            case VisibilityState.AncestorHidden:
                return TooltipStrings.AncestorHiddenEyeballTooltip;

            case VisibilityState.HiddenExplicit:
            case VisibilityState.HiddenUnfit:
                return TooltipStrings.HiddenEyeballTooltip;

            case VisibilityState.Visible:
                return TooltipStrings.VisibleEyeballTooltip;

            // VisibleDisabled and every unlisted state end up here and get no tooltip.
            default:
                return string.Empty;
        }
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
