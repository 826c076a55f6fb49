/*
 * Gives access to the toy that produces colorized output, through a method rather than a property.
 */
namespace UI.Interfaces.Data;

using GARSALIA.Data.Metrology.Interfaces;

public interface IHaveAccessToToyThatCreatesColorizedOutput
{
    IHaveColorizedOutput GetToyThatCreatesColorizedOutput();
}
