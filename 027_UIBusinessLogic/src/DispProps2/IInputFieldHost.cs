/*
 * Checks a component value and answers with an optional message string; the type parameter is
 * contravariant.
 */
namespace UI.BusinessLogic.DispProps2;

public interface IInputFieldHost<in TComponentType>
{
    string? IsComponentValid(TComponentType componentValue);
}
