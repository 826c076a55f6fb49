/*
 * Sets the normal of a group of point toys, or clears it to NVector3.Invalid, as one undoable
 * step. The previous normals are captured in the constructor, so Undo restores the values from
 * when the command was created. Each point is marked dirty and then a single dirt sweep is
 * requested.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands;

public class SetPointNormalCommand : CommandBase
{
    private readonly NVector3 _newNormal;
    private readonly Dictionary<PointToy, NVector3> _previousValues;
    private readonly List<PointToy> _pointToys;

    public override Exception CanExecuteException
    {
        get
        {
            // A single locked point blocks the whole command, and Do throws this exception before
            // any point changes.
            if (_pointToys.Any(t => t.Locked))
                return new
                    CommandFailureException(CommandStrings.CommandPreventedToyLocked);
            return null;
        }
    }

    public bool ClearNormal { get; }

    public override string Description { get; set; } = CommandStrings.Set_Point_Normal;

    public SetPointNormalCommand(IFacade facade, IEnumerable<PointToy> ptToys, NVector3 newNormal, bool clearNormal = false) : base(
        facade)
    {
        ClearNormal = clearNormal;
        _pointToys = ptToys.ToList();
        // ToDictionary throws if the same point toy appears twice in the input.
        _previousValues = _pointToys.ToDictionary(p => p, p => p.Normal);
        _newNormal = newNormal;
    }

    public override void Do(CancellationToken cancelToken = default)
    {
        if (CanExecuteException != null) throw CanExecuteException;
        _pointToys.ForEach(p =>
        {
            // ClearNormal overrides the supplied vector.
            p.Normal = ClearNormal ? NVector3.Invalid : _newNormal;
            Building.ComputeEngine.MarkDirty(p, false);
        });
        RequestDirtSweep();
    }

    public override void Undo()
    {
        _previousValues.ForEach(p =>
        {
            p.Key.Normal = p.Value;
            Building.ComputeEngine.MarkDirty(p.Key, false);
        });
        RequestDirtSweep();
    }
}
