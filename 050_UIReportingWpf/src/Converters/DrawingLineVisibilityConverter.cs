/*
 * Shows a drawing line only when three bound values line up: the visibility state is Visible, the
 * show-unloaded flag is true, and the third value is an NVector2D.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using GARSALIA.Core;
using UI.Interfaces.Data;

namespace UI.Reporting.Wpf.Converters {
    public class DrawingLineVisibilityConverter : IMultiValueConverter {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) {
            VisibilityState myVisibilityState;
            // values is indexed up to 2 without a length check, so the binding must supply at
            // least three values.
            var myQuery = values[0];
            if (myQuery is VisibilityState) {
                myVisibilityState = (VisibilityState)myQuery;
            } else {
                return Visibility.Collapsed;
            }

            bool myShouldShowUnloaded;
            myQuery = values[1];
            if (myQuery is bool) {
                myShouldShowUnloaded = (bool)myQuery;
            } else {
                return Visibility.Collapsed;
            }

            // The third value is only type-checked, never read, so a null or other-typed value
            // collapses the line, e.g. a missing position hides it even when visible and flagged.
            if (!(values[2] is NVector2D)) {
                return Visibility.Collapsed;
            }
            return myVisibilityState == VisibilityState.Visible && myShouldShowUnloaded ? Visibility.Visible : Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) {
            throw new NotSupportedException();
        }
    }
}
