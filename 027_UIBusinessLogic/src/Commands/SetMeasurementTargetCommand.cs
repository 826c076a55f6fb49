/*
 * Changes the measurement target of an instrument's measurement controller as an undoable command.
 * Do refuses the change during out-of-tolerance remeasure replay, and ignores an unchanged target
 * or a disconnected instrument. Otherwise it leaves quick comparison mode, saves the projection
 * plane and sets the target. It then runs nested commands that optionally sync the active play
 * object and announce the change. Undo and Redo reverse or replay these steps, swapping the saved
 * projection plane each time and reversing the child list so each pass walks it in the needed
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;
using UI.Localization;

namespace UI.BusinessLogic.Commands;

/// <summary>
/// Command to set an Instrument's measurement target.
/// </summary>
public class SetMeasurementTargetCommand : CommandBase
{
    #region Fields and Properties

    /// <summary>
    /// Read from the instrument's view model when the command is built, not in Do.
    /// </summary>
    private readonly IMeasurementTarget _oldTgt;
    /// <summary>
    /// Holds the plane to put back on the next Undo or Redo. UpdateProjectionPlane swaps it with
    /// the current plane.
    /// </summary>
    private ConstructionHelper<PlaneToy> _previousProjectionPlaneHelper;
    private readonly List<ICommandBase> _commands = new();
    private readonly bool _suppressClearQuickComparisonModeOneShot;
    /// <summary>
    /// Set to false when Do makes no change. Undo and Redo then return at once, and Undoable
    /// reports false.
    /// </summary>
    private bool _canUndo = true;
    private bool _clearedQuickComparisonMode;

    public override Exception CanExecuteException => null;

    public Instrument Instrument { get; set; }

    public IMeasurementTarget NewTarget { get; set; }

    public bool SyncWithPlayToy { get; set; }

    protected override bool Undoable => _canUndo;

    #endregion

    public SetMeasurementTargetCommand(IFacade facade, Instrument instrument,
                                       IMeasurementTarget newTgt,
                                       bool syncWithPlayToy = false,
                                       bool suppressClearQuickComparisonModeOneShot = false)
        : base(facade)
    {
        Instrument = instrument;
        NewTarget = newTgt;
        SyncWithPlayToy = syncWithPlayToy;
        _oldTgt = (Facade.ViewModelManager.ViewModelForToy(Instrument) as IInstrumentToyViewModel)?.MeasurementController.MeasurementTarget;
        _suppressClearQuickComparisonModeOneShot = suppressClearQuickComparisonModeOneShot;
    }

    public override void Do(CancellationToken cancelToken = default)
    {
        if (Facade.State.RemeasureOutOfToleranceMode)
        {
            // Disallow changing the target because of the replay.
            LastResult = false;
            return;
        }

        if (_oldTgt == NewTarget)
        {
            // No change to undo
            _canUndo = false;
            return;
        }

        InstrumentToyViewModel hud = (InstrumentToyViewModel)Facade.ViewModelManager.ViewModelForToy(Instrument);
        // A missing view model counts as disconnected, because the null-conditional result is
        // compared with != true.
        if (hud?.Connected != true)
        {
            _canUndo = false;
            return;
        }

        //if we are in qc mode, exit upon target change.
        if (Facade.State.QuickComparisonMode && !_suppressClearQuickComparisonModeOneShot)
        {
            Facade.State.QuickComparisonMode = false;
            // Recorded so that Undo turns quick comparison mode back on and Redo turns it off
            // again.
            _clearedQuickComparisonMode = true;
        }

        // Taken before the target changes, so Undo can return to the plane in use before this
        // command.
        _previousProjectionPlaneHelper = new ConstructionHelper<PlaneToy>(hud.MeasurementController.ProjectionSettings.ProjectionPlane);

        hud.MeasurementController.SetMeasurementTarget(NewTarget);

        //optionally set the play object to the active play object that also has this active MeasurementTarget.
        if (SyncWithPlayToy && !Facade.PlayToysManager.PlaybackInProgress)
        {
            // Skipped while playback is running. When it runs, the nested command is kept for undo
            // and redo.
            PlayMeasurementTarget target = Facade.PlayToysManager.GetFirstPlayMeasurementTargetForTarget(NewTarget);
            SetActivePlayToyCommand setActiveCommand = new(Facade, target, false);
            DoNestedCommand(setActiveCommand, cancelToken);
            _commands.Add(setActiveCommand);
        }

        // Runs after the optional play-object sync, so once Undo reverses the list it is undone
        // first.
        MeasurementTargetChangedCommand cmd = new(Facade, _oldTgt, NewTarget, Instrument);
        DoNestedCommand(cmd, cancelToken);
        _commands.Add(cmd);

        RequestDirtSweep();
    }

    public override void Undo()
    {
        if (!_canUndo)
        {
            return;
        }

        IInstrumentToyViewModel instVm = (IInstrumentToyViewModel)Facade.ViewModelManager.ViewModelForToy(Instrument);
        if (instVm == null)
        {
            throw new CommandFailureException(CommandStrings.Could_not_set_measurement_target_);
        }

        if (_clearedQuickComparisonMode)
        {
            Facade.State.QuickComparisonMode = true;
        }

        instVm.MeasurementController.SetMeasurementTarget(_oldTgt);

        UpdateProjectionPlane(instVm);

        // Undo needs to fire in reverse order
        _commands.Reverse();
        foreach (ICommandBase cmd in _commands)
        {
            cmd.Undo();
        }

        RequestDirtSweep();
    }

    public override void Redo()
    {
        if (!_canUndo)
        {
            return;
        }

        InstrumentToyViewModel instVm = (InstrumentToyViewModel)Facade.ViewModelManager.ViewModelForToy(Instrument);
        if (instVm == null)
        {
            throw new CommandFailureException(CommandStrings.Could_not_set_measurement_target_);
        }

        UpdateProjectionPlane(instVm);

        instVm.MeasurementController.SetMeasurementTarget(NewTarget);

        if (_clearedQuickComparisonMode)
        {
            Facade.State.QuickComparisonMode = false;
        }

        // Redo just needs to redo in order, but not ready for redo so we need to play the children
        _commands.Reverse();
        // Undo left the list reversed, so reversing it again restores the order in which Do ran
        // the children.
        foreach (ICommandBase cmd in _commands)
        {
            cmd.Redo();
        }
    }

    public override string Description { get => Strings.Set_Measurement_Target; set {} }

    /// <summary>
    /// Swaps rather than restores: the saved plane is applied and the current plane is saved in its
    /// place. Example: saved P1 and current P2 give plane P1 with P2 saved, so alternating Undo and
    /// Redo toggles between the two.
    /// </summary>
    private void UpdateProjectionPlane(IInstrumentToyViewModel instVm)
    {
        PlaneToy oldPlane = _previousProjectionPlaneHelper.Current;
        _previousProjectionPlaneHelper = new ConstructionHelper<PlaneToy>(instVm.MeasurementController.ProjectionSettings.ProjectionPlane);
        instVm.MeasurementController.ProjectionSettings.ProjectionPlane = oldPlane;
    }
}
