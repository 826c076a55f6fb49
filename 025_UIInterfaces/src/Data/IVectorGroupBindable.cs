/*
 * Binding surface for a vector group's display settings. Each Create method wraps one changed
 * setting in a command instead of applying it directly, and two iterative values back the
 * magnification and line-thickness displays.
 */
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Settings;

namespace UI.Interfaces.Data;

public interface IVectorGroupBindable : IRefreshable, IDisposable, ICultureChanged
{
    ICommandBase CreateModifyShowLabelCommand(bool val);
    ICommandBase CreateModifyLabelMagnificationCommand(double newValue);
    ICommandBase CreateModifyLabelDensityCommand(double newValue);
    ICommandBase CreateModifyShowBackgroundCommand(bool newValue);
    ICommandBase CreateModifyMagnificationCommand(double newValue);
    ICommandBase CreateModifyLengthOffsetCommand(double offset);
    ICommandBase CreateModifyPositionOffsetCommand(double offset);
    ICommandBase CreateModifyGraphicTypeCommand(VectorGraphicType newValue);
    ICommandBase CreateModifySpikeRadiusCommand(double newValue);
    /// <summary>
    /// Line thickness is the only integer setting; magnifications, label density, offsets and spike
    /// radius take doubles.
    /// </summary>
    ICommandBase CreateModifyLineThicknessCommand(int newValue);
    IIterativeValue VectorMagnificationDisplay { get; }
    IIterativeValue LineThicknessDisplay { get; }
}
