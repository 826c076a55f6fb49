/*
 * Has the same shape as IHaveUnitsLabel in Bindables.Instruments, but it is a separate type, so
 * implementing one does not satisfy the other.
 */
namespace UI.BusinessLogic.DisplayProperties;

public interface IHaveUnitsLabel
{
    string UnitsLabel { get; }
}
