using System.Globalization;
using System.Text;
using System.Windows.Data;
using GARSALIA.Data.Metrology.Import;
using UI.Localization;
using UI.BusinessLogic.Helpers;

namespace UI.Navigation.Wpf.Converters;

/// <summary>
/// Converter to take a list of import fields and convert them to a textual description
/// </summary>
internal class InputFormatConverter : IValueConverter
{
    /// <summary>
    /// Take list of import fields and convert into a textual representation.
    /// </summary>
    /// <param name="value">A List of ImportFields</param>
    /// <param name="targetType">The output type</param>
    /// <param name="parameter">Unused</param>
    /// <param name="culture">Unused</param>
    /// <returns>A string representation of the fields</returns>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Anything other than a List of ImportField, including null or another collection type,
        // gives an empty string.
        if (value is not List<ImportField> importFields)
        {
            return "";
        }

        // Each field becomes its translated name in brackets with no separator between fields. For
        // example, two fields give "[ A ][ B ]", and an empty list gives "".
        var sb = new StringBuilder();
        foreach (var field in importFields)
        {
            sb.Append("[ ");
            sb.Append(field.GetLocalizationKey().Translate());
            sb.Append(" ]");
        }

        return sb.ToString();
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
