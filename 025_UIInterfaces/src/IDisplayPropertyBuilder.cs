/*
 * Creates double display values and converts nullable doubles for display.
 */
namespace UI.Interfaces;

public interface IDisplayPropertyBuilder
{
    IDoubleDisplayValue CreateDisplayValue(double? dataSource, Func<string> getLabel);
    double? DoubleToDisplay(double? value);
}
