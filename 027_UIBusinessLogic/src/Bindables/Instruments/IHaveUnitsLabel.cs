/*
 * Supplies the text naming a value's units; IActionParameterWrapper inherits it from here.
 */
namespace UI.BusinessLogic.Bindables.Instruments;

public interface IHaveUnitsLabel
{
    string UnitsLabel { get; }
}
