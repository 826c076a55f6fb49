/*
 * Tells whether a menu item's swappable behavior matches the geometry type currently selected on a
 * geometry construction toy. values[0] is the toy and values[1] is the MenuItem, and conversion
 * back is unsupported.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.InstrumentInterfaces;

namespace UI.WpfCore.InstrumentTemplates
{
    public class SelectedGeometryTypeConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var toy = values[0] as GeometryConstructionToyViewModel;
            var swap = (values[1] as MenuItem)?.DataContext as SwappableBehavior;
            // Descriptive names are compared as strings, so when both sides resolve to null, for
            // example from a wrong type in each slot, the result is true.
            if (toy?.GeometryType.CurrentSelection?.DescriptiveName == swap?.DescriptiveName)
                return true;
            return false;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
    }
}
