/*
 * Changes a point toy's radial target offset. The old value is read in Do and written back by
 * Undo. SetRadialOffset reads the whole offsets object, changes only its radial part, writes it
 * back and posts the change to the toy.
 */
using UI.BusinessLogic.Base;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using GARSALIA.Data.Metrology;

namespace UI.BusinessLogic.Commands;

public class SetRadialOffsetCommand : CommandBase
{
    private readonly PointToy _targetToy;
    private readonly double _newValue;
    private double _oldValue;

    public override Exception CanExecuteException
    {
        get
        {
            if (_targetToy.Locked)
                return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
            return null;
        }
    }

    public SetRadialOffsetCommand(IFacade facade, PointToy targetToy, double newValue) : base(facade)
    {
        _targetToy = targetToy;
        _newValue = newValue;
    }

    private void SetRadialOffset(PointToy toy, double value)
    {
        // The other offset components are carried through unchanged because the full offsets
        // object is written back.
        var theTarget = toy.GetTargetOffsets();
        theTarget.OffsetRadial = value;
        toy.SetTargetOffsets(theTarget);
        PostChangesToToy(toy, true, true);
    }

    public override string Description
    {
        get { return CommandStrings.Set_Radial_Offset; }
        // Assignments are ignored, so the description is always the localized radial offset
        // string.
        set { }
    }

    public override void Do(CancellationToken cancelToken = default)
    {
        if (CanExecuteException != null) throw CanExecuteException;
        // The old value is read at execution time rather than in the constructor, so Undo restores
        // the value the toy had just before this change.
        _oldValue = _targetToy.GetTargetOffsetRadial();
        SetRadialOffset(_targetToy, _newValue);
    }

    public override void Undo()
    {
        SetRadialOffset(_targetToy, _oldValue);
    }
}
