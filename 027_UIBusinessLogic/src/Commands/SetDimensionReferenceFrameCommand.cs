/*
 * Assigns one reference frame to a set of dimension features as an undoable command. Each
 * dimension is mapped to the frame it should receive next. Do first drops dimensions that already
 * use the target frame, then runs a swap. The swap sets each stored frame on its dimension and
 * stores the dimension's previous frame in its place, so the same swap serves Do, Undo and Redo.
 * Each swap ends by requesting a dirt sweep.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;

namespace UI.BusinessLogic.Commands;

public class SetDimensionReferenceFrameCommand : CommandBase
{
    /// <summary>
    /// Per dimension, the frame to apply on the next swap; right after a swap it holds the frame
    /// that was just replaced.
    /// </summary>
    private readonly Dictionary<DimensionFeatureToy, FrameToy> _otherReferenceFrames;

    /// <summary>
    /// The command is refused if any mapped dimension is locked, even one whose frame would not
    /// change.
    /// </summary>
    public override Exception CanExecuteException => !_otherReferenceFrames.Keys.Any(t => t.Locked)
        ? null
        : new CommandFailureException(CommandStrings.CommandPreventedToyLocked);

    public override string Description { get => Strings.SelectDimensionReferenceFrame; set { } }

    public SetDimensionReferenceFrameCommand(IFacade facade, IEnumerable<DimensionFeatureToy> dimensionFeatures, FrameToy newRefFrame) : base(facade)
    {
        _otherReferenceFrames = dimensionFeatures.ToDictionary(d => d, _ => newRefFrame);
    }

    public override void Do(CancellationToken cancelToken = default)
    {
        if (CanExecuteException != null) throw CanExecuteException;

        // Remove dimensions that already have the desired reference frame.
        foreach (var dim in _otherReferenceFrames.Keys.ToList()
                     .Where(dim => dim.GetFrameOfReference() == _otherReferenceFrames[dim]))
        {
            // Removal is allowed inside the loop because the keys were copied with ToList before
            // filtering.
            _otherReferenceFrames.Remove(dim);
        }

        // If dims were removed, this could have emptied the command taking us to an unsaveable state with no point.
        if (!_otherReferenceFrames.Any())
        {
            // Neither the swap nor the dirt sweep runs in this case.
            CanUndo = false;
            return;
        }

        SwapReferenceFrames();
    }

    public override void Undo()
    {
        SwapReferenceFrames();
    }

    public override void Redo()
    {
        SwapReferenceFrames();
    }

    private void SwapReferenceFrames()
    {
        // Keys are copied because the loop writes values back into the same dictionary. For
        // example, a dimension on frame A with target B ends Do on B with A stored, and Undo puts
        // it back on A with B stored.
        foreach (var dim in _otherReferenceFrames.Keys.ToList())
        {
            var curFrameOfReference = dim.GetFrameOfReference();
            var otherFrameOfReference = _otherReferenceFrames[dim];
            dim.SetFrameOfReference(otherFrameOfReference);
            _otherReferenceFrames[dim] = curFrameOfReference;
        }

        RequestDirtSweep();
    }
}
