/*
 * Turns a border menu header label into an icon resource for WPF binding, looking each icon up by
 * key in the application's resources with TryFindResource. The label is matched against a fixed
 * set of header strings. A non-string value or an unmatched label falls back to the bottom-border
 * icon, and the conversion works only one way.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace UI.WpfCore.Spreadsheet.Views
{
    public class BorderIconFromHeaderConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is not string name)
                return Application.Current.TryFindResource("BorderBottomIcon"); // Use arbitrary icon as fail-safe
            
            // Matching is exact, case-sensitive string equality on the whole label, so renaming a
            // menu header without updating its case here silently gives it the fallback icon.
            switch (name)
            {
                case "Bottom Border":
                    return Application.Current.TryFindResource("BorderBottomIcon");
                case "Top Border":
                    return Application.Current.TryFindResource("BorderTopIcon");
                case "Left Border":
                    return Application.Current.TryFindResource("BorderLeftIcon");
                case "Right Border":
                    return Application.Current.TryFindResource("BorderRightIcon");
                case "No Border":
                    return Application.Current.TryFindResource("BorderNoneIcon");
                case "All Border":
                    return Application.Current.TryFindResource("BorderAllIcon");
                case "Outside Border":
                    return Application.Current.TryFindResource("BorderOuterIcon");
                case "Thick Box Border":
                    return Application.Current.TryFindResource("BorderOuterThickIcon");
                case "Thick Bottom Border":
                    return Application.Current.TryFindResource("BorderBottomThickIcon");
                case "Top and Bottom Border":
                    return Application.Current.TryFindResource("BorderTopAndBottomIcon");
                case "Top and Thick Bottom Border":
                    return Application.Current.TryFindResource("BorderTopAndThickBottomIcon");
                case "More Borders":
                    return Application.Current.TryFindResource("BorderMoreIcon");
                case "Line Color":
                    return Application.Current.TryFindResource("LineColorIcon");
                case "Line Style":
                    return Application.Current.TryFindResource("LineStyleIcon");
                // Any other label, such as "Top Border" with a trailing space, lands here and gets
                // the same bottom-border icon as a non-string value.
                default:
                    return Application.Current.TryFindResource("BorderBottomIcon");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only source-to-target bindings are supported; a binding that pushes a value back
            // calls this and throws.
            throw new NotImplementedException();
        }
    }
}
