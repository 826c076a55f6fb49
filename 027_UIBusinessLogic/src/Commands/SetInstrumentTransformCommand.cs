/*
 * Moves one or more instruments to a shared new pose as an undoable command, while each instrument
 * keeps its own scale. Do drops instruments already at the pose and asks the Building whether the
 * move would break rigid bodies. It then deactivates an alignment for each moved instrument
 * through nested commands and applies the transforms. _instrumentTransformLookup is shared by Do,
 * Undo and Redo: each swap applies the stored transform and stores the instrument's current one in
 * its place, so successive calls flip between the two poses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toasts;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands;

public class SetInstrumentTransformCommand : CommandBase
{
    #region Fields and Properties

    /// <summary>
    /// Non-scaling transform per instrument, applied on the next swap. It starts as NewTransform
    /// with scale stripped, and afterwards holds the pose that was replaced.
    /// </summary>
    private readonly Dictionary<Instrument, NTransform> _instrumentTransformLookup;
    /// <summary>
    /// Instruments whose alignment Do deactivated. Undo leaves their transforms out of the set it
    /// applies.
    /// </summary>
    private readonly HashSet<Instrument> _instrumentsThatWillRealign;
    private readonly List<SetAlignmentActiveCommand> _alignmentDeactivationCommands = [];
    private readonly bool _supressAlignmentDeactivatedToast;

    public override Exception CanExecuteException => null;

    public override string Description { get; set; } = CommandStrings.SetInstrumentPosition;

    /// <summary>
    /// Merges queued commands into one. The instruments are the distinct union across all commands,
    /// but facade, target transform and toast suppression come from the first command only.
    /// </summary>
    [CoalescingCostructor]
    public SetInstrumentTransformCommand(List<SetInstrumentTransformCommand> cmds)
        : this(cmds[0].Facade,
               cmds.SelectMany(cmd => cmd.Instruments).Distinct(),
               cmds[0].NewTransform,
               cmds[0]._supressAlignmentDeactivatedToast)
    {
    }

    public SetInstrumentTransformCommand(IFacade facade,
                                         IEnumerable<Instrument> instruments,
                                         NTransform newTransform,
                                         bool supressAlignmentDeactivatedToast = false)
        : base(facade)
    {
        // The round trip through the scaling form yields a non-scaling transform, so scale is
        // added back per instrument when it is applied.
        NScalingTransform asMatrix = newTransform.ToScalingTransform();
        NTransform nonScaledTransform = asMatrix.ToNonScalingTransform();
        _instrumentTransformLookup = instruments.ToDictionary(i => i,
                                                              _ => nonScaledTransform);
        _instrumentsThatWillRealign = [];
        NewTransform = newTransform;
        _supressAlignmentDeactivatedToast = supressAlignmentDeactivatedToast;
    }

    #endregion
    #region Public Methods

    public List<Instrument> Instruments => _instrumentTransformLookup.Keys.ToList();

    public NTransform NewTransform { get; }

    public override void Do(CancellationToken cancelToken = default)
    {
        Dictionary<INTransform, NTransform> toStationary = new();
        // Instruments returns a fresh list copy, so removing lookup entries inside this loop is
        // allowed.
        foreach (Instrument inst in Instruments)
        {
            // An instrument within 1e-14 of the target is dropped, and is never moved, realigned
            // or undone.
            if (inst.InstTrans.IsEqualWithinTolerance(NewTransform, 1e-14))
            {
                _instrumentTransformLookup.Remove(inst);
                continue;
            }

            // Built from NewTransform and the instrument's current transform, and used only by the
            // rigid-body check below.
            NScalingTransform toApply = NewTransform * !inst.InstTrans;
            toStationary.Add(inst, toApply);
        }

        if (!toStationary.Any())
        {
            CanUndo = false;
            return;
        }

        if (Building.WillMovementBreakRigidBodies(toStationary, out string message))
        {
            // Refreshes the instruments' views before failing, while their transforms are still
            // unchanged.
            Facade.RequestRefresh(Instruments.Select(Facade.ViewModelManager.ViewModelForToy));
            CanUndo = false; // Can't undo, no command executed
            throw new CommandFailureException(message);
        }

        foreach (Instrument instrument in Instruments)
        {
            // Only the first alignment returned for each instrument is deactivated.
            HashSet<Alignment> alignmentsForInstrument = Building.GetAlignmentsForInstrument(instrument, true);
            if (alignmentsForInstrument.Any())
            {
                Alignment firstAlignment = alignmentsForInstrument.First();
                if (firstAlignment.Behavior is AlignmentCloudToCloud)
                {
                    // When this instrument is the alignment's only member, deactivation is skipped
                    // and the instrument is not recorded in _instrumentsThatWillRealign.
                    HashSet<Instrument> instruments = ((CloudToCloudAlignmentToy)firstAlignment).GetInstruments();
                    if (instruments.Count == 1 && instruments.First() == instrument)
                    {
                        continue; // No point deactivating this alignment, the other routine will do it
                    }
                }

                _instrumentsThatWillRealign.Add(instrument);
                SetAlignmentActiveCommand cmd = new(Facade, firstAlignment, false);
                DoNestedCommand(cmd, cancelToken);
                _alignmentDeactivationCommands.Add(cmd);
            }
        }

        SwapTransformWhilePreservingScale(false);

        if (!_supressAlignmentDeactivatedToast && _alignmentDeactivationCommands.Any())
        {
            string toastHeading = CommandStrings.AlignmentsDeactivated;
            StringBuilder adaBuilder = new(CommandStrings.MovingInstsCausedAlignmentsToDeactivate + Environment.NewLine);
            foreach (SetAlignmentActiveCommand cmd in _alignmentDeactivationCommands)
            {
                adaBuilder.Append(cmd.Alignment.Name);
                adaBuilder.Append(", ");
            }

            // Trims the trailing ", " after the last name. The list is non-empty here.
            adaBuilder.Remove(adaBuilder.Length - 2, 2);
            string toastMessage = adaBuilder.ToString();
            ShowToastPayload toastPayload = new(toastHeading, toastMessage);
            GarsaliaLightVmBase.Aggregator.GetEvent<ShowToastEvent>().Publish(toastPayload);
        }
    }

    public override void Undo()
    {
        SwapTransformWhilePreservingScale(true);
        // Reverses the shared list in place, so deactivations are undone last-first. Redo reverses
        // it again, which restores the original order.
        _alignmentDeactivationCommands.Reverse();
        foreach (SetAlignmentActiveCommand cmd in _alignmentDeactivationCommands)
        {
            cmd.Undo();
        }
    }

    public override void Redo()
    {
        _alignmentDeactivationCommands.Reverse();
        foreach (SetAlignmentActiveCommand cmd in _alignmentDeactivationCommands)
        {
            cmd.Redo();
        }

        SwapTransformWhilePreservingScale(false);
    }

    #endregion
    #region Private Methods

    /// <summary>
    /// Walks backwards so RemoveAt(i) never shifts entries not yet visited, and Insert(0) keeps
    /// scalingTransforms index-aligned with the instruments that remain. Example: [A, B, C] with B
    /// realigning on undo gives instruments [A, C] and transforms [tA, tC]. The lookup still
    /// records every instrument's current pose, including removed ones.
    /// </summary>
    private void SwapTransformWhilePreservingScale(bool undoing)
    {
        List<Instrument> instruments = _instrumentTransformLookup.Keys.ToList();
        List<NScalingTransform> scalingTransforms = [];
        for (int i = instruments.Count - 1; i >= 0; i--)
        {
            Instrument instrument = instruments[i];
            NTransform transformToResetTo = _instrumentTransformLookup[instrument];
            _instrumentTransformLookup[instrument] = instrument.InstTrans.ToNonScalingTransform();
            if (undoing && _instrumentsThatWillRealign.Contains(instrument))
            {
                instruments.RemoveAt(i);
                continue; // We know it's non scaling since it's aligned and scaling alignments get reset in the SpatialRegistration
            }

            NScalingTransform scalingTransform = transformToResetTo.ToScalingTransform();
            // Adds the instrument's current overall scale on top of the stored non-scaling
            // transform.
            scalingTransform.PostMultiplyScale(instrument.GetOverallInstrumentScale()); // Yuck hack -- we are resetting to a scalable transform so it won't reset scale
            scalingTransforms.Insert(0, scalingTransform);
        }

        Building.SetInstrumentTransforms(instruments, scalingTransforms);
    }

    #endregion
}
