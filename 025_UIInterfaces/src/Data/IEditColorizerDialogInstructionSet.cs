/*
 * A color bar instruction set that also gives the height the edit dialog control wants.
 */
using UI.Data.Data;

namespace UI.Interfaces.Data;

public interface IEditColorizerDialogInstructionSet : IColorBarInstructionSet
{
    double DesiredControlHeight { get; }
}
