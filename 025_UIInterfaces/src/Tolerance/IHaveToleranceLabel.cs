/*
 * Implemented by items that can give their tolerance as a string in display units.
 */
namespace UI.Interfaces.Tolerance;

public interface IHaveToleranceLabel
{
    string GetToleranceStringInDisplayUnits();
}
