using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using UI.Interfaces.Data;

namespace UI.WpfCore.Converters
{
    /// <summary>
    /// converts a viewmodel to a visibility, displaying the appropriate template based on callout type
    /// </summary>
    public class CalloutVisibilityConverter : IMultiValueConverter
    {
        /// <summary>
        /// converts a viewmodel to a visibility, displaying the appropriate template based on callout type
        /// </summary>
        /// <param name="values"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Any other number of bound values falls through to Collapsed, so the binding must
            // supply exactly three: the show-default flag, the text preview state and the
            // tolerance state.
            if (values.Length == 3)
            {
                // The default template shows only when the flag is true and both other states are
                // Off; a null or unset value fails the type pattern and hides it.
                if (values[0] is bool showDefault
                    && values[1] is VisibilityState textPreviewState
                    && values[2] is VisibilityState toleranceState
                    && showDefault && textPreviewState == VisibilityState.Off && toleranceState == VisibilityState.Off)
                {
                    return Visibility.Visible;
                }
            }

            return Visibility.Collapsed;
        }

        /// <summary>
        /// unused.
        /// </summary>
        /// <param name="values"></param>
        /// <param name="targetTypes"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        /// <exception cref="NotImplementedException"></exception>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
