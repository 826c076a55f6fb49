/*
 * For each toy that has a geometry, Do stores a new transform built from its frame and re-aims the
 * frame's Z axis along the normalized direction around the current origin. It then marks the toy
 * dirty. Undo puts the stored frames back, and one dirt sweep follows either pass.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands;

/// <summary>
/// Points the axis of each toy's geometry along a new direction, keeping its origin; undo restores
/// each geometry's previous frame.
/// </summary>
public class SetDirectionCommand : CommandBase
{
    private readonly List<PhysicalToy> _toys;
    private readonly NVector3 _newDirection;
    /// <summary>
    /// Filled by Do and never cleared, so Undo restores only toys that had a geometry.
    /// </summary>
    private readonly Dictionary<PhysicalToy, NTransform> _previousFrames = new();

    public override Exception CanExecuteException =>
        _toys.Any(t => t.Locked) ? new CommandFailureException(CommandStrings.CommandPreventedToyLocked) : null;

    public override string Description { get; set; } = CommandStrings.Set_Direction;

    public SetDirectionCommand(IFacade facade, IEnumerable<PhysicalToy> toys, NVector3 newDirection) : base(facade)
    {
        _toys = toys.ToList();
        _newDirection = newDirection;
    }

    public override void Do(CancellationToken cancelToken = default)
    {
        // A locked toy stops the whole command before any frame is touched.
        if (CanExecuteException != null) throw CanExecuteException;
        foreach (var toy in _toys)
        {
            var geo = toy.GetGeometry();
            if (geo == null) continue;
            _previousFrames[toy] = new NTransform(geo.Frame);
            // Normalizing here means any non-zero length works as input; for example (0,0,5) is
            // used as (0,0,1).
            geo.Frame.SetOriginAndZAxis(geo.GetOrigin(), _newDirection.Normalize());
            Building.ComputeEngine.MarkDirty(toy, false);
        }
        RequestDirtSweep();
    }

    public override void Undo()
    {
        foreach (var (toy, frame) in _previousFrames)
        {
            toy.GetGeometry().Frame = new NTransform(frame);
            Building.ComputeEngine.MarkDirty(toy, false);
        }
        RequestDirtSweep();
    }
}
