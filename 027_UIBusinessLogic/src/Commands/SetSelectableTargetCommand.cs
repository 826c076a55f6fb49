/*
 * Selects a target on an instrument's live instrument as an undoable command, after turning
 * tooling off through a nested command. Do records the previously selected target only once. It
 * skips reselecting the current target, except for panorama and tooling-ball termination types,
 * and marks itself not undoable when it skips. Undo reselects the recorded target, then undoes the
 * tooling change.
 */
using System;
using System.Threading;
using GARSALIA.Data.Metrology;
using GARSALIA.Instruments;
using GARSALIA.Instruments.Interface;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands;

public class SetSelectableTargetCommand : CommandBase
{
    #region Fields and Properties

    private readonly SelectableTarget _newTarget;
    /// <summary>
    /// Set only while still null, so a later Do keeps the target that was selected before the first
    /// Do.
    /// </summary>
    private SelectableTarget _previousTarget;
    private SetToolingCommand _turnOffTooling;
    private bool _canUndo = true;

    public override Exception CanExecuteException => null;

    private InstrumentToyViewModel InstrumentToyVm => Toy.GetViewModel<InstrumentToyViewModel>(Facade);

    private LiveInstrumentViewModel LiveInstrumentViewModel => InstrumentToyVm.LiveInstrument as LiveInstrumentViewModel;

    private LiveInstrumentInterface LiveInstrument => LiveInstrumentViewModel.LiveInstrument;

    protected override bool Undoable => _canUndo;

    public Instrument Toy { get; }

    #endregion

    public SetSelectableTargetCommand(IFacade facade, Instrument toy, SelectableTarget newTarget) : base(facade)
    {
        _newTarget = newTarget;
        Toy = toy;
    }

    private void SetSelectableTarget(SelectableTarget selectableTarget)
    {
        // A null target is sent as an empty name.
        LiveInstrument.SelectTarget(selectableTarget?.name ?? "");
        Facade.RequestRefresh(LiveInstrumentViewModel);
    }

    public override void Do(CancellationToken cancelToken = default)
    {
        if (_previousTarget == null)
        {
            _previousTarget = LiveInstrument.CurrentSelectedTarget;
        }

        if (LiveInstrument.CurrentSelectedTarget == _newTarget &&
            _newTarget.targAtt.targType != targetType.ttPANORAMA &&
            _newTarget.targAtt.targType != targetType.ttTOOLING_BALL_8_0_TERMINATION) // These 2 can get re-selected after focus loss.
        {
            _canUndo = false;
            return;
        }

        // Built with a null tooling argument. Undo calls its Undo after the target is restored,
        // and the null check there covers the path where Do skipped.
        _turnOffTooling = new SetToolingCommand(Facade, Toy, null);
        DoNestedCommand(_turnOffTooling, cancelToken);

        SetSelectableTarget(_newTarget);
    }

    public override void Undo()
    {
        SetSelectableTarget(_previousTarget);
        _turnOffTooling?.Undo();
    }

    public override string Description { get; set; } = CommandStrings.Set_Selectable_Target;
}
