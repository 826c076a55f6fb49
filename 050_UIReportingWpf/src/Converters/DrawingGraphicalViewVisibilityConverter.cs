/*
 * Picks the icon resource for a drawing tree row from the drawing view-model's visibility state
 * for the row's toy, looking each resource up in the application's resources.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.Interfaces.Data;

namespace UI.Reporting.Wpf.Converters {
    public class DrawingGraphicalViewVisibilityConverter : IMultiValueConverter {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) {
            // Exactly two bound values are expected, the drawing view-model then the cubby; any
            // other count, or a value of the wrong type, falls through to the hidden icon at the
            // end.
            if (values.Length == 2) {
                var myDrawingBaseToyViewModel = values[0] as DrawingGraphicalBaseToyViewModel;
                if (myDrawingBaseToyViewModel != null) {
                    var myCubby = values[1] as ICubbyViewModel;
                    if (myCubby != null) {
                        // The second output of the visibility query is discarded; only the
                        // returned state picks the icon.
                        var myVisibilityState = myDrawingBaseToyViewModel.VisibilityStateForToyVm(myCubby.ToyViewModel, out _);
                        switch (myVisibilityState) {
                            case VisibilityState.AncestorHidden:
                                return Application.Current.FindResource("AncestorHiddenTreeIcon");
                            case VisibilityState.Hidden:
                                return Application.Current.FindResource("HiddenTreeIcon");
                            case VisibilityState.Visible:
                                return Application.Current.FindResource("VisibleIcon");
                            // Items that do not apply, or mixed ones, get an empty template, so no icon is drawn.
                            case VisibilityState.NotApplicable:
                            case VisibilityState.MixedOrGhost:
                                return Application.Current.FindResource("BlankControlTemplate");
                            default:
                                // Any VisibilityState value not listed above throws instead of
                                // silently showing an icon.
                                throw new NotSupportedException();
                        }
                    }
                }
            }
            // Fallback when the inputs are not usable, so the row still gets an icon.
            return Application.Current.FindResource("HiddenTreeIcon");
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) {
            // The converter only works one way; writing back through the binding throws.
            throw new NotSupportedException();
        }
    }
}
