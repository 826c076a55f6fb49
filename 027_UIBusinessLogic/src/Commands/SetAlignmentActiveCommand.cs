/*
 * Turns one alignment on or off, undoably, together with the other alignments the switch affected
 * and the transforms of its instruments. Do saves the instrument transforms, lets the building
 * switch the alignment and return the previously active alignments, and marks an activated but
 * invalid alignment dirty. Undo switches back, restores the transforms, then applies IsActive
 * again to each previously active alignment.
 */
using UI.BusinessLogic.Base;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using GARSALIA.Data.Metrology;
using GARSALIA.Core;
using UI.Localization;

namespace UI.BusinessLogic.Commands;

/// <summary>
/// Used for toggling "On / Off"
/// </summary>
public class SetAlignmentActiveCommand : CommandBase
{
    /// <summary>
    /// Always null, so neither locking nor any other state prevents this command.
    /// </summary>
    public override Exception CanExecuteException
    {
        get
        {
            return null;
        }
    }

    public override string Description { get; set; } = CommandStrings.Make_Alignment_Active;

    public Alignment Alignment { get; }
    public bool IsActive { get; }

    /// <summary>
    /// Public fields filled by Do and read by Undo, so Do must run before Undo.
    /// </summary>
    public List<Alignment> previouslyActive;
    public Dictionary<Instrument, NScalingTransform> OtherTransforms;

    public SetAlignmentActiveCommand(IFacade facade, Alignment alignment, bool isActive = true) : base(facade)
    {
        Alignment = alignment;
        IsActive = isActive;
    }

    public override void Do(CancellationToken cancelToken = default)
    {
        this.Facade.DemandSweep();

        //store the transform of the current instruments for undo (may also change by a call to SetAlignmentActive)
        OtherTransforms = Alignment.GetInstruments().ToDictionary(inst => inst, inst => new NScalingTransform(inst.InstTrans));

        previouslyActive = Building.SetAlignmentActive(Alignment, IsActive);

        if (IsActive && Alignment.InvalidComputationReason != null)
        {
            //mark the alignment as dirty so it can recompute itself
            Building.ComputeEngine.MarkDirty(Alignment);
        }

        RequestDirtSweep();
    }

    public override void Undo()
    {
        this.Facade.DemandSweep();

        this.Facade.Building.SetAlignmentActive(Alignment, !IsActive);

        // Restored after the alignment is switched back, since SetAlignmentActive can change
        // instrument transforms; the other alignments are switched afterwards.
        Building.SetInstrumentTransforms(OtherTransforms.Keys.ToList(), OtherTransforms.Values.ToList());

        foreach (var alignment in previouslyActive)
        {
            this.Facade.Building.SetAlignmentActive(alignment, IsActive);
        }

        RequestDirtSweep();
    }
}
