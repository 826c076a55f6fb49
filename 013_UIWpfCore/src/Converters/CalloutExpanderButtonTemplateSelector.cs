/*
 * Multi-binding converter that picks the expander button resource from the next expansion state
 * that CalloutToyViewModelBase.NextExpansionStateAvailable reports for the bound state and
 * provider.
 */
using System;
using System.Windows;
using System.Windows.Data;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Injection;
using UI.Interfaces;

namespace UI.WpfCore.Converters
{
    public class CalloutExpanderButtonTemplateSelector : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Both values are cast directly, so values[0] must be a non-null boxed
            // CalloutExpansionState and values[1] an ICalloutProvider or null; any other type
            // throws from the cast.
            var state = (CalloutExpansionState)values[0];
            var defobj = (ICalloutProvider)values[1];

            switch (CalloutToyViewModelBase.NextExpansionStateAvailable(state, defobj))
            {
                case CalloutExpansionState.Collapsed:
                    //collapsed view refers to just expanding to show xyzmag panel/granular readout.
                    return Application.Current.TryFindResource("CalloutMinus");
                case CalloutExpansionState.Expanded:
                    return Application.Current.TryFindResource("CalloutPlus");
                // Any other next state yields null, and TryFindResource also gives null when a key
                // is not found.
                default:
                    return null;

            }



        }

        public object[] ConvertBack(object value, Type[] targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
