/*
 * Converts a nullable double into display units and into a display string.
 */
namespace UI.Interfaces.UI;

public interface IConvertDoubleToDisplayString
{
    string ConvertValueToDisplay(double? value);
    double? ConvertValueToDisplayUnit(double? value);
}
