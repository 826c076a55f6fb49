/*
 * Undoable command that sets the planar offset of a point toy's target offsets and keeps the
 * radial part. Do records the current value before writing the new one, and Undo writes the
 * recorded value back. Both steps go through SetPlanarOffset.
 */
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;
using GARSALIA.Data.Metrology;

namespace UI.BusinessLogic.Commands;

/// <summary>
/// Changes only the planar part of a point's target offsets and leaves the radial part unchanged.
/// </summary>
public class SetPlanarOffsetCommand : CommandBase
{
    private readonly PointToy _targetToy;
    private readonly double _newValue;
    private double _oldValue;

    public override Exception CanExecuteException =>
        _targetToy.Locked ? new CommandFailureException(CommandStrings.CommandPreventedToyLocked) : null;

    public SetPlanarOffsetCommand(IFacade facade, PointToy targetToy, double newValue) : base(facade)
    {
        _targetToy = targetToy;
        _newValue = newValue;
    }

    private void SetPlanarOffset(double value)
    {
        // Reads the whole offsets value, changes only Offset, and writes it back. This
        // read-modify-write is what leaves the radial part untouched.
        var offsets = _targetToy.GetTargetOffsets();
        offsets.Offset = value;
        _targetToy.SetTargetOffsets(offsets);
        PostChangesToToy(_targetToy, true, true);
    }

    public override string Description
    {
        get => string.Format(CommandStrings.Set_planar_offset_for__0_, _targetToy.Name);
        // Assignments are ignored; the text is always built from the toy's current name.
        set { }
    }

    public override void Do(CancellationToken cancelToken = default)
    {
        if (CanExecuteException != null) throw CanExecuteException;
        // The old value is captured when Do runs, not in the constructor, so it reflects the state
        // just before the change.
        _oldValue = _targetToy.GetTargetOffset();
        SetPlanarOffset(_newValue);
    }

    public override void Undo()
    {
        SetPlanarOffset(_oldValue);
    }
}
