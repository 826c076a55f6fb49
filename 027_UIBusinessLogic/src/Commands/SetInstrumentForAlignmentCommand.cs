/*
 * Assigns instruments to an alignment. Do first snapshots each instrument's transform. It then
 * copies each instrument's first holder into the alignment's instruments bucket through a nested
 * CopyCommand, creating the bucket if needed, marks the alignment dirty and requests a sweep. Undo
 * reverses the nested copy, restores all saved transforms in one SetInstrumentTransforms call, and
 * sweeps again. A locked alignment blocks Do.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Logging;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands;

/// <summary>
/// A command to set the instrument for an alignment.
/// </summary>
/// <seealso cref="UI.BusinessLogic.Base.CommandBase" />
public class SetInstrumentForAlignmentCommand : CommandBase
{
    public override Exception CanExecuteException
    {
        get
        {
            // Null when the alignment is unlocked; otherwise a failure that Do throws.
            return !Alignment.Locked ? null : new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
        }
    }

    private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("SetInstrumentForCommand");
    /// <summary>
    /// Filled by Do with one snapshot per instrument, keyed by the instrument, for Undo to restore.
    /// </summary>
    private Dictionary<Instrument, NScalingTransform> _oldInstrumentTransforms;
    private CopyCommand copyCommand;

    public SetInstrumentForAlignmentCommand(IFacade facade, Alignment alignment,
        IEnumerable<Instrument> instruments) : base(facade)
    {
        Alignment = alignment;
        Instruments = instruments;
    }

    #region inherited public methods
    public override void Do(CancellationToken cancelToken = default)
    {
        if (CanExecuteException != null)
            throw CanExecuteException;

        // With no instruments or no alignment, Do returns before recording anything, so
        // copyCommand stays null.
        if (Instruments == null || Alignment == null)
            return;

        _oldInstrumentTransforms = new Dictionary<Instrument, NScalingTransform>();
        foreach(var inst in Instruments)
        {
            // A copy is stored so that later changes to the live transform do not alter the
            // snapshot.
            _oldInstrumentTransforms.Add(inst, inst.InstTrans.MakeCopy());
        }
        //Move the instrument into the instruments bucket, creating one if necessary:
        var instrumentsBucket = Alignment.GetInstrumentsBucketOrAdd();
        copyCommand = new CopyCommand(Facade, Instruments.Select(i=>i.GetFirstHolderOfMe()), instrumentsBucket);
        // Run as a nested command with the same cancellation token.
        DoNestedCommand(copyCommand, cancelToken);

        //The alignment is now dirty because its parents have changed:
        Building.ComputeEngine.MarkDirty(Alignment);
        RequestDirtSweep();
    }

    public override void Undo()
    {
        logger.Debug("Restoring instrument transform to transform before instrument was set on the alignment.");
        // Skipped when Do returned early and no copy was made.
        if (copyCommand != null)
        {
            copyCommand.Undo();
        }
        var instruments = new List<Instrument>();
        var transforms = new List<NScalingTransform>();
        foreach(var inst in Instruments)
        {
            // Null snapshots are left out, and the two lists are filled in the same order so each
            // transform stays paired with its instrument.
            if (_oldInstrumentTransforms[inst] != null)
            {
                instruments.Add(inst);
                transforms.Add(_oldInstrumentTransforms[inst]);
            }
        }
        // Every kept transform is restored in a single call, after the copy has been undone.
        Facade.Building.SetInstrumentTransforms(instruments, transforms);
        RequestDirtSweep();
    }
    #endregion inherited public methods
    public override string Description { get => CommandStrings.Set_Instrument_For_Alignment; set { } }

    #region public Interface
    /// <summary>
    /// Settable after construction; Do and Undo both read the current value.
    /// </summary>
    public IEnumerable<Instrument> Instruments { get; set; }
    public Alignment Alignment { get; set; }

    #endregion public Interface
}
