/*
 * Maps a cell number-format string to the name shown as the number-format menu header, covering a
 * fixed set of Excel-style format codes. Anything unrecognised, including a non-string, reads as
 * "General", and conversion is one-way.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace UI.WpfCore.Spreadsheet.Views
{
    public class NumberHeaderFromParameterConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is not string format)
                return "General";

            // Keys must match the format string character for character, escaped quotes and
            // spacing included; NumberIconFromParameterConverter uses the same keys for the
            // matching icons.
            switch (format)
            {
                case "0.00":
                    return "Number";
                case "\"$\"#,##0.00":
                    return "Currency";
                case "_(\"$\"* #,##0.00_);_(\"$\"* (#,##0.00);_(\"$\"* \"-\"??_);_(@_)":
                    return "Accounting";
                case "M/d/yyyy":
                    return "Short Date";
                case "dddd, MMMM d, yyyy":
                    return "Long Date";
                case "h:mm:ss tt":
                    return "Time";
                case "0.00%":
                    return "Percentage";
                case "# ?/?":
                    return "Fraction";
                case "0.00E+00":
                    return "Scientific";
                case "@":
                    return "Text";
                // The literal "Number" is treated as a key, not a format code, and yields the
                // header for the extra formats entry.
                case "Number":
                    return "More Numbering Formats...";
                default:
                    return "General";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
