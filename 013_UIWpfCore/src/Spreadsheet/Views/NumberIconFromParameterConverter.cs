/*
 * Picks the icon shown beside a number-format menu entry, keyed by the same eleven format strings,
 * in the same order, as NumberHeaderFromParameterConverter, so a header and its icon come from one
 * key. Icons are looked up in application resources with TryFindResource, and a non-string or
 * unknown format gets the general-format icon.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace UI.WpfCore.Spreadsheet.Views
{
    public class NumberIconFromParameterConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is not string format)
                return Application.Current.TryFindResource("FormatGeneralIcon");

            switch (format)
            {
                case "0.00":
                    return Application.Current.TryFindResource("FormatNumberIcon");
                case "\"$\"#,##0.00":
                    return Application.Current.TryFindResource("DollarSignIcon");
                case "_(\"$\"* #,##0.00_);_(\"$\"* (#,##0.00);_(\"$\"* \"-\"??_);_(@_)":
                    return Application.Current.TryFindResource("FormatAccountingIcon");
                case "M/d/yyyy":
                    return Application.Current.TryFindResource("FormatShortDateIcon");
                case "dddd, MMMM d, yyyy":
                    return Application.Current.TryFindResource("FormatLongDateIcon");
                case "h:mm:ss tt":
                    return Application.Current.TryFindResource("FormatTimeIcon");
                case "0.00%":
                    return Application.Current.TryFindResource("PercentIcon");
                case "# ?/?":
                    return Application.Current.TryFindResource("FormatFractionIcon");
                case "0.00E+00":
                    return Application.Current.TryFindResource("FormatScientificIcon");
                case "@":
                    return Application.Current.TryFindResource("FormatTextIcon");
                // The "Number" key, whose header is "More Numbering Formats...", gets the resource
                // named BlankControlTemplate rather than a format icon.
                case "Number":
                    return Application.Current.TryFindResource("BlankControlTemplate");
                // Adding a format means adding a case here and in the header converter; if the
                // case is missing here, the new header shows the general icon.
                default:
                    return Application.Current.TryFindResource("FormatGeneralIcon");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
