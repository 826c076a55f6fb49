/*
 * Multi-binding converter that turns show flags into a grid column span, so a section's width
 * follows how many parts are visible instead of using absolute or star widths. The parameter
 * string picks the rule, and the result is a boxed int. Conversion back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace UI.Navigation.Wpf.Views.Dialog
{
    public class GdtEditorColumnSpanConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            //to fix the width, we need columnSpan instead of using Absolute Width or Star (*)
            int columnSpan = 0;
            // Each true flag adds one column: true, false, true gives a span of 2. Any non-bool
            // among the first three values leaves the span at 0, and fewer than three values
            // throws IndexOutOfRangeException.
            if (parameter?.ToString() == "CrossSectionTolerance")
            {
                if (values[0] is bool showTolerance1)
                    if (values[1] is bool showTolerance2)
                        if (values[2] is bool showTolerance3)
                        {
                            //if Show flag is true, columnSpan is 1
                            if (showTolerance1)
                                columnSpan++;
                            if (showTolerance2)
                                columnSpan++;
                            if (showTolerance3)
                                columnSpan++;
                        }
            }
            // The flags are weighted unequally: the first adds 1 and the second adds 2, so true,
            // true gives 3 and false, true gives 2.
            if (parameter?.ToString() == "ProjectedZone")
            {
                if (values[0] is bool showProjectedZone1)
                    if (values[1] is bool showProjectedZone2)
                    {
                        if (showProjectedZone1)
                            columnSpan++;
                        if (showProjectedZone2)
                            columnSpan += 2;
                    }


            }

            // An unmatched parameter or non-bool values give 0.
            return columnSpan;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
