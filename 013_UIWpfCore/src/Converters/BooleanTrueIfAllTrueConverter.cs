/*
 * Multi-binding converter that yields true only when every bound value is a boolean true. Any
 * non-bool value, such as an unset binding, counts as false, and an empty values array gives true
 * because All holds vacuously.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;


namespace UI.WpfCore.Converters
{
    public class BooleanTrueIfAllTrueConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType,
                       object parameter, CultureInfo culture)
        {
            bool SingleChk(object chk)
            {
                if (chk is bool check)
                {
                    return check;
                }
                return false;
            }

            return values.All(SingleChk);
        }

        public object[] ConvertBack(object value, Type[] targetTypes,
                                    object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
