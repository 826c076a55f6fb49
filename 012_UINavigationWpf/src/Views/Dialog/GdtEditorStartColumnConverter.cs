/*
 * Multi-binding converter that picks the starting grid column for a section from show flags,
 * alongside the column-span converter. The parameter string selects the rule, and the result is a
 * boxed int.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace UI.Navigation.Wpf.Views.Dialog
{
    public class GdtEditorStartColumnConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            //to fix the width, we need columnSpan instead of using Absolute Width or Star (*)
            if (parameter?.ToString() == "CrossSectionTolerance")
            {
                if (values[0] is bool showTolerance1)
                    if (values[1] is bool showTolerance2)
                        if (values[2] is bool showTolerance3)
                        {
                            // The first true flag decides the column: false, true, true gives 2,
                            // and all false falls back to 1.
                            if (showTolerance1)
                                return 1;
                            if (showTolerance2)
                                return 2;
                            return showTolerance3 ? 3 : 1;
                        }
            }
            if (parameter?.ToString() == "ProjectedZone")
            {
                // Only the first value is read here: true starts at column 4 and false at column
                // 5.
                if (values[0] is bool showProjectedZone)
                {
                    return showProjectedZone ? 4 : 5;
                }
            }

            // An unmatched parameter or non-bool values give column 0.
            return 0;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
