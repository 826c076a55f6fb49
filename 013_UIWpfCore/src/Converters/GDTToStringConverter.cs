using System;
using System.Globalization;
using System.Windows.Data;
using UI.BusinessLogic.Helpers;
using GARSALIA.Data.Metrology;

namespace UI.WpfCore.Converters
{
    /// <summary>
    /// converts the output of a toy's datum textbox and feature of size textbox into the unit string
    /// </summary>
    public class GDTToStringConverter : IMultiValueConverter
    {
        /// <summary>
        /// converts the output of a toy's datum textbox and feature of size textbox into the unit string
        /// </summary>
        /// <param name="values"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object[] values, System.Type targetType, object parameter, CultureInfo culture)
        {  
            // Needs exactly two values, the criteria and the raw value text; anything else shows
            // an empty string rather than throwing.
            if (values == null || values.Length != 2 || values[0] is not CriteriaGDT gDT || values[1] is not string valueString)
            {
                return "";
            }

            // The converter parameter NoBorder selects the borderless format; any other parameter,
            // or none, uses the bordered one.
            if(parameter?.ToString() == "NoBorder")
            {
                // Formatting is keyed on the runtime type of the check, so the criteria must have
                // a non-null Check.
                return GDTStringFormatHelper.FormatGDTFormValueForDisplayNoBorder(gDT.Check.GetType(), valueString);
            }

            return GDTStringFormatHelper.FormatGDTFormValueForDisplay(gDT.Check.GetType(), valueString);
        }

        /// <summary>
        /// unused.
        /// </summary>
        /// <param name="values"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object[] ConvertBack(object values, Type[] targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
